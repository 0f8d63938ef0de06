/*
 * Routes camera requests to the BelriDor camera manager and picks a configuration mode whose name
 * joins a view name with a game-mode suffix.
 */
using UnityEngine;
using System.Collections.Generic;
using BelriDor.Modes;

public class GameCamera : dalreno.Singleton<GameCamera> {

    BelriDor.Modes.CameraMode currentCamera;
    static Dictionary<string, int> lw;

    string gameMode = string.Empty;

    string cameraMode = "Default";

    /// <summary>
    /// Cycles Default, Distant, Top and back to Default, then applies the new view to whichever
    /// camera mode is current.
    /// </summary>
    public void ToggleCameraModes() {
        switch(cameraMode) {
            case "Default":
            cameraMode = "Distant";
            break;

            case "Distant":
            cameraMode = "Top";
            break;

            case "Top":
            cameraMode = "Default";
            break;
        }

        currentCamera = BelriDor.CameraManager.Instance.GetCameraMode();
        print("CAmera Mode " +  currentCamera.Configuration.GetCurrentMode());
        // In car mode the name gains a suffix, so Top becomes TopCar; in player mode it stays Top.
        currentCamera.SetCameraConfigMode(cameraMode + gameMode);
    }

    public void SetTarget(Transform target) {
        BelriDor.CameraManager.Instance.SetCameraTarget(target);
    }

    public void SetCarMode() {
        gameMode = "Car";
        currentCamera = BelriDor.CameraManager.Instance.GetCameraMode();
        currentCamera.SetCameraConfigMode(cameraMode + gameMode);
    }

    public void SetPlayerMode() {
        gameMode = string.Empty;
        currentCamera = BelriDor.CameraManager.Instance.GetCameraMode();
        currentCamera.SetCameraConfigMode(cameraMode + gameMode);
    }
}
