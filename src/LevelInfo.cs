using UnityEngine;

// this script creates a list of all the active levels for future reference
public class LevelInfo : MonoBehaviour
{
    public int level = 0;           // this is the level number corresponding to the city level (0 = demo)
    public Mission[] missions;      // these are all the missions that are attached (should only be 1)
    public bool autoComplete;       // for testing purposes this will auto-complete these levels
    public bool autoFail;           // for testing purposes this will auto-fail these levels

    void Start()
    {
        // add this level to the list of active levels managed by MissionManager.cs this will be used to direct where the player should enter
        MissionManager.Instance.activeLevels.Add(level, this);

        // for testing purposes this will auto-complete these levels
        if (autoComplete)
        {
            // Invoke finds the method by its string name, so renaming CompleteLevel or FailLevel
            // stops this call without any compile error.
            Invoke("CompleteLevel", 1f);
        }
        else if (autoFail)
        {
            Invoke("FailLevel", 1f);
        }
    }

    public void CompleteLevel()
    {
        foreach (Mission mission in missions)
        {
            mission.SetSuccess();
        }
    }

    public void FailLevel()
    {
        foreach (Mission mission in missions)
        {
            mission.SetUnassigned();
        }
    }
}
