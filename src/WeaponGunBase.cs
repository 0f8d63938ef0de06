/*
 * Drives a firearm held by an NPC. While attack is set, Update blends the weapon's animator layer
 * and aim IK toward full weight. Once aim IK passes 0.9, or at once without IK, it starts
 * ShootRoutine, which fires one raycast shot per 1/roundsPerSecond seconds until the magazine
 * empties or attack clears. If attack is still held at that point, it starts ReloadRoutine.
 * Releasing attack stops firing and blends everything back to zero unless a reload is running. The
 * shooting and reloading flags keep the coroutines from overlapping, and sound holds the current
 * audio so it can be stopped.
 */
using DarkTonic.MasterAudio;
using RootMotion.FinalIK;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class WeaponGunBase : Weapon
{
    [Header("Gun Properties")]

    //Shooting Animation
    public string animTrigger;

    public float accuracy;
    public float roundsPerSecond;
    public float reloadTime;
    public int magazineCapacity;
    public int maxCapacity;

    /// <summary>
    /// For non-player NPCs this makes the hit chance accuracy*0.7 on a 0 to 100 roll, and it also
    /// multiplies their damage by 0.7.
    /// </summary>
    float handicap = 0.7f;

    [Header("Hand Positioning")]
    public bool twoHanded;
    public Vector3 rightHandPosition, weaponRotation;
    public Transform leftHandTransfrom, aimIKTransform;

    [Header("Shoot FX")]
    public Transform shootFrom;
    public FireFX fireFX;
    public string shootFX, reloadFX, cockFX, emptyFX;
    public bool loopAudio;

    //State
    public int remainingInMagazine;

    bool shooting, reloading;
    float shootTime;
    Renderer renderer;

    PlaySoundResult sound;

    void Awake()
    {
        // Cached so each shot can skip the muzzle effects when the gun is not visible.
        renderer = GetComponent<Renderer>();
    }

    public override void Setup(NPC npc)
    {
        base.Setup(npc);

        npc.EnableMelee(false);

        shooting = reloading = false;

        this.transform.localPosition = rightHandPosition;
        this.transform.localRotation = Quaternion.Euler(weaponRotation);

        if (npc.ik != null)
        {
            npc.ik.solvers.aim.transform = aimIKTransform;

            if (leftHandTransfrom)
            {
                npc.ik.solvers.leftHand.target = leftHandTransfrom;
            }
        }

        // Non-player NPCs get a full magazine on every equip; the player's count carries over.
        if (!npc.isPlayer)
        {
            remainingInMagazine = magazineCapacity;
        }
    }

    void Update()
    {
        if (npc == null || !isActive)
        {
            return;
        }

        if (attack)
        {
            if (!reloading)
            {
                SetAimWeight(1.0f);

                Shoot();

                SetLeftHandWeight(1.0f, 1.0f);
            }
            else
            {
                SetLeftHandWeight(0.0f, 2.0f);
            }
        }
        else
        {
            // StopCoroutine by name only stops routines started by name, which ShootRoutine is.
            // The shooting flag is cleared here because a stopped routine never reaches its own
            // reset.
            StopCoroutine("ShootRoutine");
            shooting = false;

            // During a reload the weights are left alone, so the reload animation and the
            // left-hand release run undisturbed.
            if (!reloading)
            {
                if (sound != null)
                    sound.ActingVariation.Stop();
                sound = null;

                SetAimWeight(0f);
                SetLeftHandWeight(0f, 1.0f);
            }
        }
    }

    private void SetAimWeight(float weight)
    {
        // Raising blends twice as fast as lowering. For example, with targetSpeed 5 at 60 fps the
        // raise factor is 5*2/60 ≈ 0.17 per frame and the lowering factor ≈ 0.083.
        float speedMult = 2.0f;

        if (weight == 0.0f)
        {
            speedMult = 1.0f;
        }

        SetLayerWeight(Mathf.Lerp(npc.anim.GetLayerWeight(animLayer), weight, targetSpeed * (speedMult) * Time.deltaTime));

        if (npc.ik != null)
        {
            // The IK weights blend at plain targetSpeed, without the doubling applied to the
            // layer.
            if (npc.ik.solvers.aim.IKPositionWeight != weight)
            {
                npc.ik.solvers.aim.IKPositionWeight = Mathf.Lerp(npc.ik.solvers.aim.IKPositionWeight, weight, targetSpeed * Time.deltaTime);
                npc.ik.solvers.lookAt.IKPositionWeight = Mathf.Lerp(npc.ik.solvers.lookAt.IKPositionWeight, weight, targetSpeed * Time.deltaTime);
            }
        }
    }

    private void SetLeftHandWeight(float weight, float speedMultiplier)
    {
        if (npc.ik != null)
        {
            // Only two-handed guns move the left hand. The multiplier is 1 while firing or
            // releasing and 2 during a reload, so the hand lets go faster then.
            if (twoHanded && npc.ik.solvers.leftHand.IKPositionWeight != weight)
            {
                npc.ik.solvers.leftHand.IKPositionWeight = Mathf.Lerp(npc.ik.solvers.leftHand.IKPositionWeight, weight, targetSpeed * speedMultiplier * Time.deltaTime);
            }
        }
    }

    private void Shoot()
    {
        // With IK, firing waits until the aim weight exceeds 0.9 so the arm is raised first;
        // without IK it can start at once. Both branches refuse while a burst or reload is active.
        if ((npc.ik != null && npc.ik.solvers.aim.IKPositionWeight > 0.9f && !shooting && !reloading)
            || (npc.ik == null && !shooting && !reloading))
        {
            StopCoroutine("ShootRoutine");
            shooting = true;
            StartCoroutine("ShootRoutine");
        }
    }

    IEnumerator ShootRoutine()
    {
        // A looping shot sound starts once per burst and is stopped after the loop; otherwise
        // ShootAction plays one sound per round.
        if (loopAudio && remainingInMagazine > 0)
        {
            sound = MasterAudio.PlaySound3DAtTransform(shootFX, transform);
        }

        yield return new WaitForSeconds(0.05f);

        if (npc.combat != null)
        {
            npc.combat.SpookPedestrians();
        }

        while (attack && remainingInMagazine > 0)
        {
            ShootAction();

            // For example, roundsPerSecond 10 gives 0.1 s between rounds. A value of 0 gives an
            // infinite wait.
            yield return new WaitForSeconds(1f / roundsPerSecond);
        }

        if (sound != null)
            sound.ActingVariation.Stop();

        // Reload starts automatically only while attack is still held. If attack is released on an
        // empty magazine, the next attack runs an empty burst and then reloads.
        if (attack && remainingInMagazine < 1)
        {
            StopCoroutine("ReloadRoutine");
            StartCoroutine("ReloadRoutine");
        }

        shooting = false;
    }

    IEnumerator ReloadRoutine()
    {
        // While set, this blocks Shoot and Update's weight reset.
        reloading = true;

        if (remainingBullets > 0)
        {
            npc.anim.SetTrigger("Reload");

            yield return new WaitForSeconds(0.3f);

            sound = MasterAudio.PlaySound3DAtTransform(reloadFX, transform);

            yield return new WaitForSeconds(reloadTime - 0.3f);

            // Example: with magazineCapacity 30 and 45 in reserve, the magazine gets 30 and 15
            // remain. With 12 in reserve, the else branch loads 12 and the reserve becomes 0.
            if (remainingBullets > 0 && remainingBullets >= magazineCapacity)
            {
                remainingInMagazine = magazineCapacity;
                remainingBullets -= magazineCapacity;
            }
            else
            {
                remainingInMagazine = remainingBullets;
                remainingBullets = 0;
            }

            sound = MasterAudio.PlaySound3DAtTransform(cockFX, transform);

            // The reload ends only after the cock sound stops playing, polled every 0.05 s.
            if (sound != null)
                while (sound.ActingVariation.IsPlaying)
                {
                    yield return new WaitForSeconds(0.05f);
                }

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // With attack held and no reserve, each cycle of Shoot, an empty ShootRoutine and this
            // branch clicks again, roughly every 0.55 s plus frame time.
            MasterAudio.PlaySound3DAtTransformAndForget(emptyFX, transform);

            yield return new WaitForSeconds(0.5f);
        }

        if (npc.isPlayer)
        {
            WeaponInventory.Instance.UpdateUI();
        }

        reloading = false;
    }

    private void ShootAction()
    {
        // Decremented before the UI refresh, so the display shows the count after this round.
        remainingInMagazine--;

        if (npc.isPlayer)
        {
            WeaponInventory.Instance.UpdateUI();
        }

        if (!loopAudio)
        {
            if (sound != null)
                sound.ActingVariation.Stop();

            sound = MasterAudio.PlaySound3DAtTransform(shootFX, transform);
        }
        if (renderer.isVisible)
        {
            fireFX.ShootFX(npc.isPlayer);
        }

        RaycastHit hit;

        // The player's ray leaves the muzzle along its forward axis. NPC rays start 1 unit up and
        // 0.5 ahead of the body, along the body's facing. NPCs then miss when a roll of 0 to 100
        // exceeds accuracy*0.7: accuracy 80 gives a threshold of 56, so 57 of 101 rolls hit.
        if (npc.isPlayer)
        {
            if (!Physics.Raycast(shootFrom.position, shootFrom.forward, out hit, maxRange))
                return;
        }
        else if(!Physics.Raycast(npc.transform.position + Vector3.up + (npc.transform.forward * 0.5f), npc.transform.forward, out hit, maxRange) || Random.Range(0, 101) > accuracy * handicap)
        {
            return;
        }

        NPC victim = hit.transform.GetComponent<NPC>();

        if (victim != null)
        {
            // Beyond optimalRange damage falls off inversely with distance. For example, maxDamage
            // 40, optimalRange 10 and a hit at 20 give 20, or 14 after the NPC multiplier.
            float damage = maxDamage;

            if (hit.distance > optimalRange)
            {
                damage = maxDamage * optimalRange / hit.distance;
            }

            if (!npc.isPlayer)
            {
                damage *= handicap;
            }

            victim.GotShot(npc, hit.point, damage);
        }

        // Impact effects appear only within the quality setting's prop distance. Blood uses
        // variants 1 to 3 because the upper bound is excluded. Surface marks are spawned for
        // player shots only.
        if (hit.distance < QualityManager.Instance.CurrentQuality.propDistance)
        {
            if (victim != null)
            {
                ParticleManager.Instance.SpawnFX("Blood2_" + Random.Range(1, 4), hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal), victim.body.references.head, 1.0f);
                MasterAudio.PlaySound3DAtVector3AndForget("bulletFlesh", hit.point);
            }
            else
            {
                if (npc.isPlayer)
                {
                    switch (hit.transform.tag)
                    {
                        case "Concrete":
                            ParticleManager.Instance.SpawnFX("ConcreteHole", hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal), 10.0f);
                            MasterAudio.PlaySound3DAtVector3AndForget("bulletConcrete", hit.point);
                            break;
                        case "Metal":
                            ParticleManager.Instance.SpawnFX("MetalHole", hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal), 10.0f);
                            MasterAudio.PlaySound3DAtVector3AndForget("bulletMetal", hit.point);
                            break;
                        // Cars get an impact sound but no hole effect.
                        case "TrafficCar":
                            MasterAudio.PlaySound3DAtVector3AndForget("bulletMetal", hit.point);
                            break;
                        default:
                            ParticleManager.Instance.SpawnFX("DirtHole", hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal), 10.0f);
                            MasterAudio.PlaySound3DAtVector3AndForget("bulletDirt", hit.point);
                            break;
                    }
                }
            }
        }
    }
}
