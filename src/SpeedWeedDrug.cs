/*
 * A drug that raises the player's speed multiplier to 1.5 and runs a looping wave effect. When it
 * wears off, speed returns to 1 and the wave fades out.
 */
using UnityEngine;

public class SpeedWeedDrug : Drug 
{

    public override void TakeDrug(int quantity)
    {
        timeRemaining = wearOffTime * quantity;
        Manager.Instance.stoner.m_Character.m_DrugSpeed = 1.5f;
        // The base call starts the effect only on the first dose and restarts the timer at
        // wearOffTime × quantity, e.g. 15 × 2 = 30 seconds.
        base.TakeDrug(quantity);
    }

    public override void WearOff()
    {
        Manager.Instance.stoner.m_Character.m_DrugSpeed = 1;
        base.WearOff();
    }

    public override void StartFX()
    {
        LeanTween.cancel(this.gameObject);
        FXManager.Instance.fxWave.enabled = true;
        // The phase ping-pongs between 0 and 1 every 3 seconds, without end, until StopFX cancels
        // it.
        LeanTween.value(this.gameObject, SetValue, 0, 1, 3)
           .setRepeat(-1)
           .setLoopType(LeanTweenType.pingPong);
        base.StartFX();
    }

    public override void StopFX()
    {
        LeanTween.cancel(this.gameObject);
        // The fade starts from the current phase, so stopping mid-cycle does not jump, and the
        // wave is disabled after 3 seconds.
        LeanTween.value(this.gameObject, SetValue, FXManager.Instance.fxWave.Phase, 0, 3)
            .setOnComplete(DisableFx);
        base.StopFX();
    }
    void SetValue(float value)
    {
        FXManager.Instance.fxWave.Phase = value;
    }

    void DisableFx()
    {
        FXManager.Instance.fxWave.enabled = false;
    }
}
