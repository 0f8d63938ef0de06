/*
 * Gets the camera on this object, then checks every half second until its target texture is set,
 * and stores that texture.
 */
using UnityEngine;
using System.Collections;

public class EnableDisable : MonoBehaviour {

	#region Members

	private Camera cam;
	private RenderTexture tex;

	#endregion

	#region MonoBehaviour functions

	void Start(){
		cam = GetComponent<Camera>();

		StartCoroutine("Enable");
	}

	#endregion

	#region Private functions

	private IEnumerator Enable(){
		while(!tex){
			yield return new WaitForSeconds(0.5f);
			tex = cam.targetTexture;
		}
	}

	#endregion

}
