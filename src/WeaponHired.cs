/*
 * Weapon for a hired command. While attack is held, Update sets the layer to 0.9. Once the layer
 * reads above 0.8, Attack stops the previous sound, plays a sound for the player and fires one
 * PointAt trigger. The attacking flag keeps a held attack from triggering again. Releasing attack
 * tweens the layer back to zero over 0.5 seconds.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class WeaponHired : Weapon
{
    bool attacking;
    PlaySoundResult sound;
    float fightWeight = 0.9f;
    public string hitFX;

    public override void Setup(NPC npc)
    {
        base.Setup(npc);
 
        if(npc.ik != null)
        {
            npc.ik.solvers.aim.IKPositionWeight = 0.0f;
            npc.ik.solvers.lookAt.IKPositionWeight = 0.0f;
        }
    }
    
    void Update()
    {
        if(npc == null || !isActive)
        {
            return;
        }

        if(attack)
        {
            if(!attacking)
            {
                // Cancelling first stops a running fade-out tween from overwriting the weight set
                // next.
                LeanTween.cancel(gameObject);

                SetLayerWeight(fightWeight);
                Attack();
            }
        }
        else
        {
            if(attacking)
            {
                attacking = false;

                LeanTween.value(gameObject, SetLayerWeight, npc.anim.GetLayerWeight(animLayer), 0f, 0.5f);
            }
        }
    }

    void Attack()
    {
        // The threshold is fightWeight - 0.1, that is 0.8.
        if (npc.anim.GetLayerWeight(animLayer) > fightWeight - 0.1f)
        {
            attacking = true;
            AttackAction();
        }
    }

    void AttackAction()
    {
        if (sound != null)
            sound.ActingVariation.Stop();

        if (npc.isPlayer)
        {
            sound = MasterAudio.PlaySound3DAtTransform("sickEm", transform);
        }

        npc.anim.SetTrigger("PointAt");
    }
}
