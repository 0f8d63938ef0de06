/*
 * Shows a titled stat row as a strip of child images colored by level.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatItemUI : MonoBehaviour
{
    public Text title;
    public GameObject progressParent;

    private Image[] progressBars;

    void Awake()
    {
        // Both loops start at index 1, so the first Image found is never recolored.
        progressBars = progressParent.GetComponentsInChildren<Image>();
    }

    public void Init(string titleText, int progress)
    {
        title.text = titleText;

        // Bar i is green up to progress and red after it. With progress 2 and Length 5, bars 1 and
        // 2 turn green and bars 3 and 4 turn red.
        for (int i = 1; i < progressBars.Length; ++i)
        {
            if (i <= progress)
            {
                progressBars[i].color = Color.green;
            }
            else
            {
                progressBars[i].color = Color.red;
            }
        }
    }

    public void Init(string titleText, int progress, int available)
    {
        title.text = titleText;

        // Yellow marks levels above progress but within available. With progress 1 and available
        // 3, bar 1 is green, bars 2 and 3 are yellow and the rest are red.
        for (int i = 1; i < progressBars.Length; ++i)
        {
            if (i <= progress)
            {
                progressBars[i].color = Color.green;
            }
            else if (i <= available)
            {
                progressBars[i].color = Color.yellow;
            }
            else
            {
                progressBars[i].color = Color.red;
            }
        }
    }
}
