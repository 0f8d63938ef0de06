// Stand-in for Ultimate Fracturing: a fracturable object's detach settings as state; nothing breaks. Not the real Ultimate Fracturing.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
	public float EventDetachExitForce;
	public float EventDetachUpwardsModifier;
}
