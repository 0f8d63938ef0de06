// Stand-in for the DMM map/minimap asset: icon and map state only, nothing is drawn. Not the real DMM.
using UnityEngine;

namespace DMM
{
	// An icon shows on the map while the component is enabled.
	public class DMMapIcon : MonoBehaviour
	{
		public Sprite icon;
		public Sprite directionIcon;
		public string iconName;
		public Color tint = Color.white;
		public bool rotate;
		public bool rotateWithMap = true;
		public bool scaleWithZoom = true;
		public bool useDirectionIndicator;
		public bool visibleOffMap;
		public bool visibleOnDisable;
		public bool visibleOnFullMap = true;
	}

	public class DMMap : MonoBehaviour
	{
		public bool fullMap;   // full-screen map when true, minimap otherwise
		public float zoom = 1f;
	}
}
