using UnityEngine;

/// <summary>
/// The main menu: one page shown at a time. Page 0 is the pause page, page 2 the store.
/// </summary>
public class MainUI : MonoBehaviour
{
	public GameObject[] pages;
	[HideInInspector]
	public int currentPageNo;

	public void ShowPage(int pageNo)
	{
		for (int i = 0; i < pages.Length; i++)
			pages[i].SetActive(i == pageNo);
		currentPageNo = pageNo;
	}
}
