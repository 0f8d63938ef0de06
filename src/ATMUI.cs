using UnityEngine;

/// <summary>
/// The ATM page: each IceButton trades diamonds[i] Ice for cash[i] Cash. The buttons are set up
/// whenever the page shows and after each exchange (IceButton sends RefreshATMUI upwards), so a
/// rate the player can no longer afford is disabled.
/// </summary>
public class ATMUI : MonoBehaviour
{
	public IceButton[] buttons;
	public int[] diamonds = { 1, 5, 10, 25 };
	public int[] cash = { 100, 600, 1500, 4000 };

	void OnEnable()
	{
		RefreshATMUI();
	}

	void RefreshATMUI()
	{
		for (int i = 0; i < buttons.Length; i++)
			buttons[i].Init(diamonds[i], cash[i]);
	}
}
