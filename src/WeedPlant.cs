/*
 * Grows a plant model over world time and lets the player harvest it once fully grown. WeedInfo
 * holds the data that gets saved. Init fills it in, supplying defaults for a blank strain, a scale
 * of -1 or a start time of -1. GrowWeed then rescales the model every second from elapsed world
 * time until progress reaches 1, and after that it toggles the listed components. Harvesting adds
 * to the weed total, asks the spawner to drop the record and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using System.Collections;
using DarkTonic.MasterAudio;

[System.Serializable]
public class WeedInfo
{
    public string strain;
    public int weedHarvest;
    public float growTime;
    /// <summary>
    /// A value of -1 makes Init pick a random scale between 0.8 and 1.2.
    /// </summary>
    public float scale = -1;

    [HideInInspector]
    public Vector3 position;
    [HideInInspector]
    public float startTime = -1;
}

public class WeedPlant : MonoBehaviour
{
    public WeedInfo weed;
    public GameObject plant;
    public float progress;

    public bool initOnStart;
    public bool growOnInit;
    public MonoBehaviour[] enableOnComplete;
    public MonoBehaviour[] disableOnComplete;


    Usable usable;


    void Start()
    {
        usable = GetComponent<Usable>();
        if (initOnStart)
        {
            InitWeed();
        }
    }

    public void StartGrowing()
    {
        growOnInit = true;
        InitWeed();
    }

    public void InitWeed()
    {
        if (progress != 0)
        {
            // Backdates the start so existing progress is kept: with growTime 100 and progress
            // 0.25, startTime becomes now minus 25.
            weed.startTime = TM.Instance.TimeWorld - weed.growTime * progress;
        }
        else
        {
            weed.startTime = TM.Instance.TimeWorld;
        }
        Init(weed);
    }

    public void Init(string strain, int weedHarvest, float scale, float growTime, float startTime)
    {
        if (string.IsNullOrEmpty(strain))
        {
            weed.strain = "Weed Plant";
        }
        else
        {
            weed.strain = strain;
        }
        if (scale == -1)
        {
            weed.scale = Random.Range(0.8f, 1.2f);
        }
        else
        {
            weed.scale = scale;
        }
        if (startTime == -1)
        {
            weed.startTime = TM.Instance.TimeWorld;
        }
        else
        {
            weed.startTime = startTime;
        }
        weed.growTime = growTime;
        weed.weedHarvest = weedHarvest;

        // Size is the weed scale times current progress, so a plant at progress 0 starts at zero
        // size until GrowWeed updates it.
        plant.transform.localScale = Vector3.one * weed.scale * progress;
        plant.transform.RotateAround(Vector3.up, Random.Range(0, 360));
        if (growOnInit)
        {
            StartCoroutine("GrowWeed");
        }
    }

    public void Init(WeedInfo weed)
    {
        // The passed object is stored as it is, so the spawner's list and this plant refer to the
        // same WeedInfo instance, and that is the instance RemovePlant later looks up.
        this.weed = weed;
        Init(weed.strain, weed.weedHarvest, weed.scale, weed.growTime, weed.startTime);
    }

    IEnumerator GrowWeed()
    {
        yield return new WaitForSeconds(Random.Range(0, 1f));

        while (progress < 1)
        {
            yield return new WaitForSeconds(1f);
            // Progress is derived from world time rather than accumulated, so growth stays correct
            // after a saved start time is loaded.
            progress = (TM.Instance.TimeWorld - weed.startTime) / weed.growTime;
            if (progress > 1)
            {
                progress = 1;
            }
            plant.transform.localScale = Vector3.one * weed.scale * progress;
            if (usable != null)
            {
                // With the default strain at 42 percent, the label reads "Weed Plant [42%]".
                usable.overrideName = weed.strain + " [" + (int)(progress * 100) + "%]";
            }
        }

        foreach (MonoBehaviour comp in enableOnComplete)
        {
            comp.enabled = true;
        }
        foreach (MonoBehaviour comp in disableOnComplete)
        {
            comp.enabled = false;
        }
    }

    public void OnUse()
    {
        if (progress < 1)
        {
            DialogueManager.ShowAlert("Can't harvest immature weed plants!", 3f);
        }
        else
        {
            // The yield rounds up: a weedHarvest of 10 at scale 1.15 gives 12.
            WL.Instance.Weed += Mathf.CeilToInt(weed.weedHarvest * weed.scale);
            if (weed != null)
            {
                WeedSpawner.Instance.RemovePlant(weed);
            }
            Destroy(gameObject);
        }
    }
}
