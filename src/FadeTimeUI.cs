/*
 * Fades a CanvasGroup in or out. Fading out first shows the time string from TM at full opacity
 * for fadeDelay seconds, then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using dalreno;

public class FadeTimeUI : MonoBehaviour {

	#region Members

	public Text time;

	public float fadeDelay;

	public CanvasGroup cg;

	#endregion

	#region MonoBehaviour

	void Start(){
		time.text = TM.Instance.GetTimeString();
	}

	#endregion

	#region Public functions
	public void Show(){
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine("FadeIn");
	}

	public void Hide(){
		// Activates first because a coroutine cannot start on an inactive object, and
		// StopAllCoroutines keeps a fade-in and a fade-out from fighting over alpha.
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine("FadeOut");
	}
	#endregion

	#region Coroutines

	IEnumerator FadeOut(){
		cg.alpha = 1f;
		time.text = TM.Instance.GetTimeString();
		time.enabled = true;


		yield return new WaitForSeconds(fadeDelay);

		while(cg.alpha > 0){
			cg.alpha -= Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}

		gameObject.SetActive(false);
	}

	IEnumerator FadeIn(){
		cg.alpha = 0;
		time.enabled = false;

		while(cg.alpha < 1){
			cg.alpha += (Time.deltaTime * 10);
			yield return null;
		}
	}
	#endregion

}
