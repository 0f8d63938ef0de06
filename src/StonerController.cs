using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's controls, on the object that also holds NPCPlayer, ThirdPersonController and
/// Combat. It walks and drives from InputR, attacks and switches weapons from the HUD buttons, and
/// gets in and out of cars.
/// </summary>
public class StonerController : MonoBehaviour
{
    [HideInInspector]
    public NPCPlayer PlayerNPC;
    /// <summary>
    /// Where the player is (this object unless set).
    /// </summary>
    public Transform player;
    [HideInInspector]
    public ThirdPersonController m_Character;
    public PlayerInput input = new PlayerInput();

    /// <summary>
    /// How far to the car's left the player steps out.
    /// </summary>
    public float exitDistance = 2.5f;

    AwesomeController car;
    bool controllable = true;
    List<Renderer> hidden = new List<Renderer>();

    void Awake()
    {
        PlayerNPC = GetComponent<NPCPlayer>();
        m_Character = GetComponent<ThirdPersonController>();
        if (player == null)
        {
            player = transform;
        }
    }

    void Start()
    {
        // Slot 0 (fists) is always owned.
        Equip(WeaponInventory.Instance.GetUnarmed(PlayerNPC));
    }

    void Update()
    {
        if (car != null)
        {
            // Drives with the stick's steer and the pedals.
            car.acp.throttle = InputR.Instance.accel - InputR.Instance.brake;
            car.acp.steer = InputR.Instance.h;
            return;
        }
        if (controllable)
        {
            m_Character.Move(new Vector3(InputR.Instance.h, 0, InputR.Instance.v));
        }
    }

    void LateUpdate()
    {
        // Rides along, hidden, so everything that tracks the player tracks the car.
        if (car != null)
        {
            transform.position = car.transform.position;
        }
    }

    /// <summary>
    /// Off: the player stands still and stops attacking until switched on again.
    /// </summary>
    public void EnableController(bool enable)
    {
        controllable = enable;
        if (!enable)
        {
            AttackEnd();
            m_Character.Move(Vector3.zero);
        }
    }

    // HUD attack button: pressed and released.
    public void AttackDown()
    {
        if (controllable && car == null && !PlayerNPC.IsDead && PlayerNPC.weapon != null)
        {
            PlayerNPC.weapon.StartAttack();
        }
    }

    public void AttackUp()
    {
        AttackEnd();
    }

    public void AttackEnd()
    {
        if (PlayerNPC.weapon != null)
        {
            PlayerNPC.weapon.EndAttack();
        }
    }

    // HUD weapon button: the next owned weapon.
    public void SwitchWeapon()
    {
        if (car != null || PlayerNPC.IsDead)
        {
            return;
        }
        AttackEnd();
        Equip(WeaponInventory.Instance.GetNextWeapon(PlayerNPC));
    }

    void Equip(Weapon weapon)
    {
        if (PlayerNPC.combat != null)
        {
            PlayerNPC.combat.SetWeapon(weapon);
        }
        else
        {
            PlayerNPC.weapon = weapon;
        }
    }

    public void EnterCar(AwesomeController car)
    {
        AttackEnd();
        this.car = car;
        input.mode = PlayerInput.ControlMode.Driving;
        InputR.Instance.mode = InputR.Mode.Driving;
        // The player drives it now, not the traffic AI; UsableCar.OnDespawned turns the AI back on.
        if (car.ai != null)
        {
            car.ai.enabled = false;
        }
        GameCamera.Instance.SetTarget(car.transform);
        GameCamera.Instance.SetCarMode();
        UI.Instance.hudUI.ShowCarControls(true);
        Show(false);
    }

    // HUD exit-car button.
    public void ExitCar()
    {
        if (car == null)
        {
            return;
        }
        car.BroadcastMessage("OnUseEnd", SendMessageOptions.DontRequireReceiver);
        InputR.Instance.Reset();
        input.mode = PlayerInput.ControlMode.PlayerControlledThirdPerson;
        transform.position = car.transform.TransformPoint(new Vector3(-exitDistance, 0, 0));
        car = null;
        UI.Instance.hudUI.ShowCarControls(false);
        Show(true);
        GameCamera.Instance.SetPlayerMode();
        GameCamera.Instance.SetTarget(transform);
    }

    void Show(bool show)
    {
        // Only what was visible comes back, so muzzle flashes stay off.
        if (show)
        {
            foreach (Renderer r in hidden)
            {
                if (r != null)
                {
                    r.enabled = true;
                }
            }
            hidden.Clear();
        }
        else
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                if (r.enabled)
                {
                    r.enabled = false;
                    hidden.Add(r);
                }
            }
        }
        PlayerNPC.bodyCollider.enabled = show;
        if (PlayerNPC.rigid != null)
        {
            PlayerNPC.rigid.isKinematic = !show;
        }
    }
}
