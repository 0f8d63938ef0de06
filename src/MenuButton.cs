using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A market tab (skills, weapons, outfits, cars, crew); it glows while its market is shown.
/// </summary>
public class MenuButton : MonoBehaviour
{
	public int pageNo;
	public GameObject glow;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	public void Selected(bool selected)
	{
		glow.SetActive(selected);
	}

	void OnClick()
	{
		GetComponentInParent<MarketUI>().MarketButtonClicked(pageNo);
	}
}
