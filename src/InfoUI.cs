using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cash, Ice, Weed and health on the HUD. WL reports each change before it stores the new
/// value (and clamps it afterwards), so the totals are read back at the end of the frame.
/// The last change flashes in deltaText for a moment.
/// </summary>
public class InfoUI : MonoBehaviour
{
	public Text cashText;
	public Text iceText;
	public Text weedText;
	public Text healthText;
	public Slider healthBar;
	public Text deltaText;
	public float deltaTime = 1.5f;

	bool dirty = true;

	void OnEnable()
	{
		dirty = true;
	}

	void LateUpdate()
	{
		if (!dirty) return;
		dirty = false;
		cashText.text = "$" + WL.Instance.Cash;
		iceText.text = WL.Instance.Ice.ToString();
		weedText.text = WL.Instance.Weed + "g";
	}

	public void UpdateCash(int delta)
	{
		Changed(delta, "$", "");
	}

	public void UpdateIce(int delta)
	{
		Changed(delta, "", " ICE");
	}

	public void UpdateWeed(int delta)
	{
		Changed(delta, "", "g");
	}

	public void UpdateHealth(float max, float remaining)
	{
		healthBar.value = remaining / max;
		healthText.text = Mathf.CeilToInt(remaining).ToString();
	}

	void Changed(int delta, string prefix, string suffix)
	{
		dirty = true;
		if (delta == 0) return;
		deltaText.text = (delta > 0 ? "+" : "-") + prefix + System.Math.Abs(delta) + suffix;
		deltaText.gameObject.SetActive(true);
		CancelInvoke("HideDelta");
		Invoke("HideDelta", deltaTime);
	}

	void HideDelta()
	{
		deltaText.gameObject.SetActive(false);
	}
}
