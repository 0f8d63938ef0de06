/*
 * Looks up gang records by their enum name and clears hate or police heat on the matching records.
 */
using UnityEngine;
using UnityEngine.UI;

public class GanglandManager : dalreno.Singleton<GanglandManager> {
    public enum GangName {
        PLAYER = 0,
        NONE = 1,
        DEALER = 2,
        POLICE = 3,
        BLOOD = 4,
        CRIP = 5,
        CHOLLO = 6,
        MISSION = 7
    };

    public Gang[] gangs;

    /// <summary>
    /// Linear search that returns the first gang with that name, or null when no gang matches.
    /// </summary>
    public Gang GetGangInfo(GangName gangName) {
        for(int i = 0; i < gangs.Length ; i++) {
            if (gangs[i].gangName == gangName)
                return gangs[i];
        }

        return null;
    }

    /// <summary>
    /// Acts on every MISSION gang, not just the first one.
    /// </summary>
    public void ClearHate() {
        for(int i = 0; i < gangs.Length ; i++) {
            if (gangs[i].gangName == GangName.MISSION) {
                gangs[i].ClearAllHate();
            }
        }
    }

    public void ClearHeat() {
        for (int i = 0; i < gangs.Length; i++) {
            if (gangs[i].gangName == GangName.POLICE) {
                gangs[i].ClearPlayerHeat();
            }
        }
    }
}
