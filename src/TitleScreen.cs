using UnityEngine;

// a background image and a cast image shown together on the title screen
[System.Serializable]
public class TitleScreen
{
    /// <summary>
    /// The two sprites are picked as a pair, so a background always appears with its own cast.
    /// </summary>
    public Sprite bgr;
    public Sprite cast;
}
