/*
 * Drives camera post-processing for game events by enabling effect components on the main camera
 * and animating their parameters with LeanTween value tweens whose update callbacks write the
 * settings. Start finds each effect, sets the vintage effect from the current quality and turns
 * the event effects off. Every Show method except ShowDead returns at once at quality level 0.
 * Stored tween ids, healthFxOn and stonedTime keep repeated calls from stacking, and ShowPixels is
 * also callable from Dialogue System Lua while enabled.
 */
using UnityEngine;
using System.Collections;

using Colorful;
using PixelCrushers.DialogueSystem;

using dalreno;

public class FXManager : Singleton<FXManager> {

	#region Members

	public VintageFast fxVintage;
	public LensDistortionBlur fxLens;
	public Pixelate fxPixel;
	public Glitch fxGlitch;
	public Wiggle fxWiggle;
	public DoubleVision fxDouble;
	public ChromaticAberration fxChromatic;
	public Sharpen fxSharpen;
	public BleachBypass fxBleach;
	public ComicBook fxComic;
	public ChannelMixer fxWater;
	public WaveDistortion fxWave;

	private Camera cam;

	/// <summary>
	/// Ids of launched tweens, checked with LeanTween.isTweening to tell whether an earlier effect
	/// is still playing.
	/// </summary>
	private int damageTween;
	private int circleTween1;
	private int circleTween2;
	private int circleTween3;

	private float stonedTime;
	private float healthTime;

	/// <summary>
	/// Set while the health pickup tweens run and cleared by ChromaticDisable, so pickups during
	/// that time are ignored.
	/// </summary>
	private bool healthFxOn;

	#endregion

	#region MonoBehaviour functions

	void Start(){
		cam = Camera.main;

		// These lookups overwrite any Inspector assignments, and an effect missing from the main
		// camera leaves its field null.
		fxVintage 	= cam.gameObject.GetComponent<VintageFast>();
		fxPixel 	= cam.gameObject.GetComponent<Pixelate>();
		fxLens 		= cam.gameObject.GetComponent<LensDistortionBlur>();
		fxGlitch 	= cam.gameObject.GetComponent<Glitch>();
		fxWiggle 	= cam.gameObject.GetComponent<Wiggle>();
		fxDouble 	= cam.gameObject.GetComponent<DoubleVision>();
		fxChromatic	= cam.gameObject.GetComponent<ChromaticAberration>();
		fxSharpen	= cam.gameObject.GetComponent<Sharpen>();
		fxBleach	= cam.gameObject.GetComponent<BleachBypass>();
		fxComic  	= cam.gameObject.GetComponent<ComicBook>();
		fxWater		= cam.gameObject.GetComponent<ChannelMixer>();
		fxWave		= cam.gameObject.GetComponent<WaveDistortion>();

		SetPermanentFX(QualityManager.Instance.CurrentQuality);

		DisableAllFX();
	}

	private void OnEnable(){
		QualityManager.Instance.onQualityChanged += SetPermanentFX;

		// Lookup uses the default binding, so ShowPixels must stay public and keep this name.
		Lua.RegisterFunction("ShowPixels", this, typeof(FXManager).GetMethod("ShowPixels"));
	}

	private void OnDisable(){
		QualityManager.Instance.onQualityChanged -= SetPermanentFX;

		Lua.UnregisterFunction("ShowPixels");
	}

	private void SetPermanentFX(QualitySetting quality){
		// Vintage is the only effect left on permanently, only above quality level 0, and this
		// reruns on every quality change.
		if(quality.qualityLevel > 0){
			fxVintage.enabled = true;
		}
		else{
			fxVintage.enabled = false;
		}
	}

	#endregion

	#region Private functions

	private void DisableAllFX(){
		LeanTween.cancel(gameObject, true);

		fxLens.enabled = false;
		fxPixel.enabled = false;
		fxGlitch.enabled = false;
		fxWiggle.enabled = false;
		fxDouble.enabled = false;
		fxChromatic.enabled = false;
		fxSharpen.enabled = false;
		fxBleach.enabled = false;
		fxComic.enabled = false;
		fxWater.enabled = false;
	}

	#endregion

	#region Public functions

	/// <summary>
	/// Dying turns off the other effects and raises bleach and comic amount from 0 to 1 over 2 s.
	/// Reviving lowers them over 0.5 s, then DeadDisable switches both off.
	/// </summary>
	public void ShowDead(bool show){
		if(show){
			DisableAllFX();
			fxBleach.enabled = true;
			fxComic.enabled = true;	
			LeanTween.value(gameObject, 0f, 1f, 2f).setOnUpdate(Dead);
		}
		else{
			LeanTween.value(gameObject, 1f, 0f, 0.5f).setOnUpdate(Dead).setOnComplete(DeadDisable);
		}
	}

	public void ShowDamage(){
		if(QualityManager.Instance.CurrentQuality.qualityLevel == 0) return;

		// Skipped while a damage pulse or circle vision runs, since both drive lens distortion.
		// Cubic distortion and scale are reset because circle vision tweens them.
		if(!LeanTween.isTweening(damageTween) && !LeanTween.isTweening(circleTween1)){
			fxLens.enabled = true;
			fxLens.CubicDistortion = 1f;
			fxLens.Scale = 1f;

			// Ping-pongs distortion between -0.49 and 0.3 over 0.2 s with a loop count of 2, then
			// LensDisable turns the lens off.
			damageTween = LeanTween.value(gameObject, -0.49f, 0.3f, 0.2f).setOnUpdate(LensD).setLoopPingPong().setLoopCount(2).setOnComplete(LensDisable).id;
		}
	}

	public void ShowCircleVision(bool show){
		if(QualityManager.Instance.CurrentQuality.qualityLevel == 0) return;

		if(show){
			fxLens.enabled = true;
			
			// circleTween1 stands in for all three tweens, which are started together, so a
			// running set is not restarted.
			if(LeanTween.isTweening(circleTween1)) return;

			// Each tween gets its own random duration of 1 to 2 s, so distortion, cubic distortion
			// and scale drift out of step.
			circleTween1 = LeanTween.value(gameObject, -1f, 1f, Random.Range(1f, 2f)).setOnUpdate(LensD).setLoopPingPong().id; 
			circleTween2 = LeanTween.value(gameObject, 0f, 1f, Random.Range(1f, 2f)).setOnUpdate(LensCD).setLoopPingPong().id;
			circleTween3 = LeanTween.value(gameObject, 0.88f, 1.1f, Random.Range(1f, 2f) ).setOnUpdate(LensS).setLoopPingPong().id;
		}
		else{
			if(LeanTween.isTweening(circleTween1)){
				LeanTween.cancel(gameObject, circleTween1);
				LeanTween.cancel(gameObject, circleTween2);
				LeanTween.cancel(gameObject, circleTween3);
				fxLens.enabled = false;
			}
		}
	}

	public void ShowPixels(bool show){
		if(QualityManager.Instance.CurrentQuality.qualityLevel == 0) return;

		if(show){
			fxPixel.enabled = true;
			LeanTween.value(gameObject, 1024f, 100f, 1f).setOnUpdate(Pixel);
		}
		else{
			// Starts from the current scale, so hiding partway through the reveal carries on from
			// there.
			LeanTween.value(gameObject, fxPixel.Scale, 1024f, 1f).setOnUpdate(Pixel).setOnComplete(PixelDisable);
		}
	}

	public void ShowStoned(float time){
		if(QualityManager.Instance.CurrentQuality.qualityLevel == 0) return;

		// Durations add up, so ShowStoned(5) followed by ShowStoned(3) owes 8 s. The timer is
		// restarted so that only one coroutine counts it down.
		stonedTime += time;

		if(stonedTime > 0){
			fxWiggle.enabled = true;
			LeanTween.value(gameObject, fxWiggle.Amplitude, 0.04f, 10f).setOnUpdate(Wiggle);
			
			StopCoroutine("StonedTimer");
			StartCoroutine("StonedTimer");
		}
	}

	public void ShowHealthPickup(float amount){
		if(QualityManager.Instance.CurrentQuality.qualityLevel == 0) return;

		if(!healthFxOn){
			healthFxOn = true;
			fxChromatic.enabled = true;
			LeanTween.value(gameObject, fxChromatic.RedRefraction, 1.04f, 2f).setOnUpdate(ChromaticRed);
			LeanTween.value(gameObject, fxChromatic.GreenRefraction, 0.985f, 2f).setOnUpdate(ChromaticGreen);
			LeanTween.value(gameObject, fxChromatic.BlueRefraction, 0.945f, 2f).setOnUpdate(ChromaticBlue);
			// amount is a delay in seconds from this call. With amount 3, the refraction moves out
			// over 0 to 2 s, holds, and returns from 3 s. Red's 2.1 s return ends last, at 5.1 s,
			// and clears the effect.
			LeanTween.value(gameObject, 1.04f, 1.0f, 2.1f).setOnUpdate(ChromaticRed).setDelay(amount).setOnComplete(ChromaticDisable);
			LeanTween.value(gameObject, 0.985f, 1.0f, 2f).setOnUpdate(ChromaticGreen).setDelay(amount);
			LeanTween.value(gameObject, 0.945f, 1.0f, 2f).setOnUpdate(ChromaticBlue).setDelay(amount);
		}
	}

	public void Underwater(bool isUnder){
		if(QualityManager.Instance.CurrentQuality.qualityLevel == 0) return;

		if(isUnder && !fxWater.enabled){
			fxWater.enabled = true;
		}
		else if(!isUnder && fxWater.enabled){
			fxWater.enabled = false;
		}
	}

	#endregion

	#region Coroutines

	private IEnumerator StonedTimer(){
		while(stonedTime > 0f){
			stonedTime -= Time.deltaTime;
			yield return null;
		}

		// Once the owed time runs out, the wiggle fades to zero over 5 s and WiggleDisable
		// switches it off.
		LeanTween.value(gameObject, fxWiggle.Amplitude, 0f, 5f).setOnUpdate(Wiggle).setOnComplete(WiggleDisable);
	}

	#endregion

	// Tween actions
	#region Actions

	private void Dead(float value){
		fxBleach.Amount = value;
		fxComic.Amount 	= value;
	}

	private void DeadDisable(){
		fxBleach.enabled = false;
		fxComic.enabled = false;
	}

	private void LensD(float value){
		fxLens.Distortion = value;
	}

	private void LensCD(float value){
		fxLens.CubicDistortion = value;
	}

	private void LensS(float value){
		fxLens.Scale = value;
	}

	private void LensDisable(){
		fxLens.enabled = false;
	}

	private void Pixel(float value){
		fxPixel.Scale = value;
	}

	private void PixelDisable(){
		fxPixel.enabled = false;
	}

	private void Wiggle(float value){
		fxWiggle.Amplitude = value;
	}

	private void WiggleDisable(){
		fxWiggle.enabled = false;
	}

	private void ChromaticRed(float value){
		fxChromatic.RedRefraction = value;
	}

	private void ChromaticBlue(float value){
		fxChromatic.BlueRefraction = value;
	}

	private void ChromaticGreen(float value){
		fxChromatic.GreenRefraction = value;
	}

	private void ChromaticDisable(){
		fxChromatic.enabled = false;
		healthFxOn = false;
	}

	#endregion

}
