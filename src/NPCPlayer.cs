/*
 * Player character built on NPCGangster. Start applies skill values, subscribes to skill upgrades
 * and save events, and restores the saved position and health, which fall back to the current
 * position and full health. The Health setter drives damage effects, the health UI and low-health
 * vision. Update adds slow regeneration and drains health after a fall below the world. Death ends
 * the game and disables input.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using DarkTonic.MasterAudio;

public class NPCPlayer : NPCGangster {
    ThirdPersonController controller;
    StonerController stoner;
    public override NPC CurrentTarget {

        get { 
            return combat.targetNPC;
        }
    }

    public override void Awake() {
        base.Awake();
        stoner = GetComponent<StonerController>();
        controller = GetComponent<ThirdPersonController>();
    }

    void Start() {			

        SetupSkillz();

        Skillz.Instance.onSkillUpgraded += SetupSkillz;
        SaveManager.Instance.onSave += OnSave;

        // The saved position is used if one exists, otherwise the current transform position.
        Init(ASS.Instance.Get<Vector3>("playerPos", transform.position));

        DialogueLua.SetVariable("IsDead", false);

        // Health is restored after Init; AmIDead then checks whether a saved value leaves the
        // player dead.
        Health = ASS.Instance.GetFloat("playerHealth", settings.health);
        AmIDead();
    }

    /// <summary>
    /// The player is re-enabled, moved and revived, and both health and position are then saved.
    /// </summary>
    public void ResetPlayer(Vector3 position)
    {
        stoner.enabled = true;
        Init(position);
        SetDead(false);
        OnSave();
        SavePosition();
    }

    void OnDestroy()
    {					
        // Only the skill event is unsubscribed here; the save subscription is left in place.
        Skillz.Instance.onSkillUpgraded -= SetupSkillz;
    }

    void Update() {

        // Regeneration runs only below half of max health, for example below 50 when max health is
        // 100.
        if (IsDead == false && settings.remainingHealth < settings.health * 0.5f) {
            Health += Time.deltaTime * 0.1f;
        }

        if (IsDead == false) {
            // Below y = -10 the player loses 10 health per second, so 100 health runs out in about
            // 10 seconds.
            if (stoner.player.position.y < -10) {
                Health -= Time.deltaTime * 10;
                if (AmIDead()) {
                    OnDie();
                }
            }
        }
    }

    void SetupSkillz()
    {
        settings.health = Skillz.Instance.GetSkillValue(Skillz.SkillType.Health);
        UI.Instance.infoUI.UpdateHealth(settings.health, settings.remainingHealth);

        settings.combat = Skillz.Instance.GetSkillValue(Skillz.SkillType.Combat);
        settings.speed = Skillz.Instance.GetSkillValue(Skillz.SkillType.Speed);
        controller.m_MoveSpeedMultiplier = settings.speed;
    }
    public override float Health
    {
        get { return base.Health; }
        set {
            // The damage effect plays only when the new value is lower than the old one.
            if (base.Health > value) {
                FXManager.Instance.ShowDamage();
            }
            base.Health = value;

            UI.Instance.infoUI.UpdateHealth(settings.health, settings.remainingHealth);

            // Health below 10 turns the circle vision effect on, and any higher value turns it
            // off.
            if (Health < 10) {
                FXManager.Instance.ShowCircleVision(true);
            } else {
                FXManager.Instance.ShowCircleVision(false);
            }
        }
    }

    public override void IncurDamage(NPC attacker, float damage)
    {
        base.IncurDamage(attacker, damage);

        if (DialogueManager.IsConversationActive) {
            DialogueManager.StopConversation();
        }
    }

    public override void OnDie()
    {
        // The game-over state is raised before the base death handling runs.
        GameStateManager.Instance.GameOver();
        base.OnDie();
        stoner.AttackEnd();
        stoner.enabled = false;
        weapon.attack = false;
    }

    public void OnSave()
    {
        ASS.Instance.SetFloat("playerHealth", Health);
    }

    public void SavePosition()
    {
        ASS.Instance.Set("playerPos", transform.position);
    }

    public bool IsDealing
    {
        get { return anim.GetBool("Dealing"); }
        set { anim.SetBool("Dealing", value); }
    }

    public override void SetDead(bool dead)
    {
        DialogueLua.SetVariable("IsDead", dead);
        base.SetDead(dead);
    }

    /// <summary>
    /// The empty override keeps the base after-death routine from running for the player.
    /// </summary>
    public override void AfterDeathRoutine()
    {

    }
}
