using UnityEngine;

public class FindDestroy : MonoBehaviour {

	public string destroy;

	// Use this for initialization
	void Start () {
		// GameObject.Find only returns active objects.
		Destroy(GameObject.Find(destroy));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
