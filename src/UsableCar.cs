/*
 * Lets the player get in and out of the parent vehicle. OnUse hands the car to the player, marks
 * it player-controlled and starts its engine audio, and OnUseEnd reverses those steps. The map
 * icon is hidden while the car is driven and otherwise follows the showOnMap flag, which ShowOnMap
 * sets.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using DMM;
using DarkTonic.MasterAudio;

public class UsableCar : MonoBehaviour
{
    AwesomeController carController;
    DMMapIcon mapIcon;
    /// <summary>
    /// Starts false, so Start hides the map icon unless ShowOnMap was called before Start.
    /// </summary>
    bool showOnMap;


    void Start()
    {
        carController = gameObject.GetComponentInParent<AwesomeController>();
        mapIcon = gameObject.GetComponentInParent<DMMapIcon>();
        if (mapIcon) mapIcon.enabled = showOnMap;
    }

    #region go in!
    public void OnUse()
    {
        // Entering is ignored unless the player is on foot in third-person control, so using the
        // car again while driving does nothing.
        if (Manager.Instance.stoner.input.mode == PlayerInput.ControlMode.PlayerControlledThirdPerson)
        {
            Manager.Instance.stoner.EnterCar(carController);
            MasterAudio.PlaySound3DAtTransformAndForget("carDoor", transform);
            carController.acp.playerControlled = true;
            if (!carController.acp.audioSource.isPlaying)
            {
                carController.acp.audioSource.Play();
            }
            if(mapIcon)
            {
                mapIcon.enabled = false;
            }
        }
    }

    public void OnUseEnd()
    {
        MasterAudio.PlaySound3DAtTransformAndForget("carDoor", transform);
        carController.acp.playerControlled = false;
        carController.acp.audioSource.Stop();
        if(mapIcon)
        {
            mapIcon.enabled = showOnMap;
        }
    }
    #endregion

    public void ShowOnMap(bool show)
    {
        showOnMap = show;
        if(!carController.acp.playerControlled)
        {
            mapIcon.enabled = showOnMap;
        }
    }


    public void OnDespawned()
    {
        carController.ai.enabled = true;
    }
}
