/*
 * Adds no behaviour; its Start and Update bodies are empty.
 */
using UnityEngine;

public class Dealer : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
