/*
 * Every frame, reports to the shared FXManager whether this object sits below waterLevel's height.
 */
using dalreno;
using UnityEngine;

public class UnderwaterFX : MonoBehaviour
{
	public Transform waterLevel;

	private void Start()
	{
	}

	private void Update()
	{
		// Strictly below counts as underwater; equal height reports false.
		if (transform.position.y < waterLevel.position.y)
		{
			FXManager.Instance.Underwater(true);
		}
		else
		{
			FXManager.Instance.Underwater(false);
		}
	}
}
