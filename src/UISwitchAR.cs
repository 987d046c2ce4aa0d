/*
 * Onclick swaps which of confirm_ch and start_ch is active, judging by whether confirm_ch is
 * active in the hierarchy; AR_ch is not touched.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISwitchAR : MonoBehaviour {
	public static UISwitchAR instance;
	public Image AR_ch;
	public Text start_ch;
	public Text confirm_ch;
	void Awake()
	{
		instance=this;
	}
	public void Onclick()
	{
		if (confirm_ch.gameObject.activeInHierarchy) {
			confirm_ch.gameObject.SetActive(false);
			start_ch.gameObject.SetActive(true);
		}
		else
		{
			confirm_ch.gameObject.SetActive(true);
			start_ch.gameObject.SetActive(false);
		}
	}
}
