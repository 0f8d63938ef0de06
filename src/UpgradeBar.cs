/*
 * Styles one upgrade bar: Setup tints its background image and shows or hides the buy icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBar : MonoBehaviour
{
    public Image bgr;
    public GameObject buyIcon;

    public void Setup(Color color, bool showIcon)
    {
        bgr.color = color;
        buyIcon.SetActive(showIcon);
    }
}
