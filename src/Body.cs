/*
 * Carries one BipedReferences instance, built with its default constructor, on a GameObject.
 */
using UnityEngine;
using RootMotion;

public class Body : MonoBehaviour {

	public BipedReferences references = new BipedReferences();
}
