using UnityEngine;
using UnityEngine.UI;
using DMM;

// used for the mini map and the full map
public class MapIcon : MonoBehaviour {

    /// <summary>
    /// These references are set in the inspector. This class holds no logic of its own.
    /// </summary>
    public Image image;                 // the image of this icon (overall image - CHANGE this if you want to change the icon image)
    public Text text;                   // the text of the icon - CHANGE this if you want to change the text of this icon
    public DMMapIcon iconData;          // a more detailed container of this icon, used for when the icon is moving or missing on the map
}
