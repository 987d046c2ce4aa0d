/*
 * Drives a row of adventure buttons. The first click plays one animation per button: the "a" clip
 * for the chosen index and the "b" clip for the rest. Later clicks place and size the buttons
 * directly. Disabling the panel clears the info and award panels and hides the difficulty object.
 * Enabling it again reactivates those two panels, but only after a first click has happened.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdventurePanel : MonoBehaviour {

	public static UIAdventurePanel instance;
	public Button[] ad_buttons;
	public GameObject difficulty;
	public UIReadMessage infopanel;
	public UIReadMessage awardpanel;
	public bool FirstClick=true;
	Vector2[] buttoninitPos;
	void Awake () {
		instance = this;
	}
	// Use this for initialization
	void Start () {
		buttoninitPos = new Vector2[ad_buttons.Length];
		for (int i=0; i<ad_buttons.Length;i++) {
			buttoninitPos[i] = ad_buttons[i].GetComponent<RectTransform>().anchoredPosition;
		}
	}
	
	public void OnClickAdventureButton(int index)
	{
		if (FirstClick) {
			FirstClick = false;
			for (int i=0; i<ad_buttons.Length;i++) {
				if(i==index)
				{
					ad_buttons[i].GetComponent<Animation> ().Play (getString(i,true));
				}
				else
				{
					ad_buttons[i].GetComponent<Animation> ().Play (getString(i,false));
				}
			}
		} else {
			for (int i=0; i<ad_buttons.Length;i++) {
				if(i==index)
				{
					// The chosen button moves to x = -533 with width 140, and every other button
					// moves to x = -453 with width 100; each keeps its y.
					ad_buttons[i].GetComponent<RectTransform> ().anchoredPosition = new Vector2(-533,ad_buttons[i].GetComponent<RectTransform> ().anchoredPosition.y);
					ad_buttons[i].GetComponent<RectTransform> ().sizeDelta = new Vector2(140,200);
				}
				else
				{
					ad_buttons[i].GetComponent<RectTransform> ().anchoredPosition = new Vector2(-453,ad_buttons[i].GetComponent<RectTransform> ().anchoredPosition.y);
					ad_buttons[i].GetComponent<RectTransform> ().sizeDelta = new Vector2(100,200);
				}
			}
		}
	}

	void OnDisable()
	{
		awardpanel.GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
		infopanel.GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
		awardpanel.GetComponentInChildren<Text> ().text = string.Empty;
		infopanel.GetComponentInChildren<Text> ().text = string.Empty;
		difficulty.SetActive (false);
	}

	void OnEnable()
	{
		if (!FirstClick) {
			awardpanel.gameObject.SetActive (true);
			infopanel.gameObject.SetActive (true);
		}
	}
	string getString(int index,bool chosen)
	{
		// The index is zero-based but the clip names are one-based, so choosing button 0 plays
		// "AdventureButAnim1a".
		return  "AdventureButAnim" + (index+1).ToString()+ (chosen?"a":"b");
	}

}
