using UnityEngine;
using UnityEngine.UI;

public class UIUnitItem : MonoBehaviour {

    public int BaseIndex;//基地序号

    public Button[] BaseBtns;

    /// <summary>
    /// Text children in hierarchy order, matched by index to the area data array.
    /// </summary>
    Text[] Unitinfos;

	void Awake () {
        Unitinfos = transform.GetComponentsInChildren<Text>();
	}

    void OnEnable()
    {
        // Each time the panel opens it resets to base 0.
        OnClickBaseBtn(0);
    }

    void ShowUnits()
    {
        int[] areaCounts;

        areaCounts = BaseAreaManager.instance.GetAreaData(BaseIndex);

        // Assumes the area data has at least as many entries as Text children; a zero count hides
        // that entry's parent row.
        for (int i = 0; i < Unitinfos.Length;i++ )
        {
            if (areaCounts[i] == 0)
                Unitinfos[i].transform.parent.gameObject.SetActive(false);
            else
            {
                Unitinfos[i].transform.parent.gameObject.SetActive(true);
                Unitinfos[i].text = "X "+areaCounts[i].ToString();
            }

        }
    }

    public void OnClickBaseBtn(int index)
    {
        BaseIndex = index;
        // Only unlocked bases are touched, and BaseBtns must hold at least UnlockAreaCount
        // buttons; the chosen base's button is the one not usable.
        for(int i=0;i<BaseAreaManager.instance.UnlockAreaCount;i++)
        {
            BaseBtns[i].interactable = i != index;
        }
        ShowUnits();
    }
}
