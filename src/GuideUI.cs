/*
 * Builds one button per guide page once in Awake. Each time the object is enabled, it opens the
 * page bound to the main UI's current page number or falls back to the menu list. Showing a page
 * or the menu swaps which panel is active, points the scroll view at the visible content and
 * scrolls back to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using dalreno;

public class GuideUI : MonoBehaviour
{
    public GameObject buttonPrefab;
    public GameObject menuPanel;
    public GameObject contentPanel;
    public GameObject backButton;
    public Text title;
    public ScrollRect scroll;
    public Slider slider;

    [Header("PAGE LIST")]
    public GuidePage[] pages;

    void Awake()
    {
        CreateMenu();
    }

    void OnEnable()
    {
        CheckForBinding();
    }

    private void CreateMenu()
    {
        foreach (var p in pages)
        {
            var obj = Instantiate(buttonPrefab);
            obj.transform.SetParent(menuPanel.transform, false);
            var button = obj.GetComponent<GuideButton>();
            button.Setup(this, p);
        }
    }

    void CheckForBinding()
    {
        // The first page whose bindingNumber equals the current page number wins; if none match,
        // the menu is shown.
        foreach (var p in pages)
        {
            if (p.bindingNumber == UI.Instance.mainUI.currentPageNo)
            {
                ShowPage(p);
                return;
            }
        }

        ShowMenu();
    }

    public void ShowPage(GuidePage p)
    {
        foreach (var page in pages)
        {
            // Pages are matched by name, not by reference, so every page sharing that name is
            // activated and the last one becomes the scroll content.
            if (page.pageName == p.pageName)
            {
                title.text = page.pageName;
                page.gameObject.SetActive(true);
                scroll.content = page.gameObject.transform as RectTransform;
            }
            else page.gameObject.SetActive(false);
        }

        backButton.SetActive(true);
        menuPanel.SetActive(false);
        contentPanel.SetActive(true);
        AdjustSlider();
    }

    public void ShowMenu()
    {
        title.text = "Gangsta 101: Your Game Guide";
        backButton.SetActive(false);
        menuPanel.SetActive(true);
        contentPanel.SetActive(false);
        scroll.content = menuPanel.transform as RectTransform;
        AdjustSlider();
    }

    void AdjustSlider()
    {
        // The slider appears only when the content is taller than the scroll view's own rect.
        if (scroll.content.rect.height > ((RectTransform)scroll.transform).rect.height)
        {
            slider.gameObject.SetActive(true);
        }
        else
        {
            slider.gameObject.SetActive(false);
        }
        // A vertical normalized position of 1 is the top of the scroll.
        scroll.verticalNormalizedPosition = 1f;
        slider.value = 1f;
    }
}
