using UnityEngine;
using dalreno;

// this is the MapIcons sprite container used for the mini and full map
public class MapIcons : Singleton<MapIcons>
{
    // this is the icon for the player that shows direction (rotates with direction)
    public Sprite playerIcon;

    // this is the icon for the customers (sells weed)
    public Sprite customerIcon;

    // this is the icon for the police car (drive near to get a wanted level)
    public Sprite policeIcon;

    // this is the icon for the enemies (looking to kill you)
    public Sprite enemyIcon;

    // this is the icon for the crew (you can add new crew members between missions)
    public Sprite crewIcon;

    // this is the icon for the player cars (used as waypoint when your driver is driving there)
    public Sprite carIcon;

    /// <summary>
    /// Like the sprites above, this is assigned in the inspector and read through the shared
    /// singleton instance.
    /// </summary>
    public Sprite weedIcon;
}
