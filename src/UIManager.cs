/*
 * Scene-wide toolbar handlers, reached through the static Instance. The selection buttons find
 * every ArmyStatus in the scene and filter by the controlling player's name and by selection
 * state. They call each matching unit's OnClick with isRadio turned off, then restore isRadio. The
 * other buttons toggle selection modes, turn auto-attack on for one or both sides, and refresh
 * unit bars. They also spawn chuanSongMenPrefab once, open the recharge panels, or open an
 * external page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    /// <summary>
    /// DoubleChooseButton toggles this flag; the batch selection methods clear it during their
    /// loops and then put it back.
    /// </summary>
    public bool isRadio;
    public bool isShowHpAndLevel;
    public GameObject chuanSongMenPrefab;
    public bool ChuanSongMenIsDone;
    public bool ChuanSongMenDisappear;
    void Awake()
    {
        Instance = this;
    }

    public void OnClickRepairAll()
    {
       RepairControl.RepairAll();
    }
	
	/// <summary>
	/// The button's label doubles as its state. "ALL" means the next press selects every own army
	/// and the mech, then relabels the button to "X". Any other label deselects the selected own
	/// armies and relabels the button to "ALL".
	/// </summary>
	public void OnAlllArmySelectButtonDown(Button button)
	{
        bool wasRadio = isRadio;
		if(button.GetComponentInChildren<Text>().text == "ALL")
		{
            isRadio = false;
			button.GetComponentInChildren<Text>().text = "X";
			
			ArmyStatus[] armys = FindObjectsOfType<ArmyStatus>();
            // The mech is clicked only when not yet selected, since OnClick toggles.
            if (HighTechWeaponManager.instance.Mech != null && !HighTechWeaponManager.instance.Mech.isSelected())
            {
                HighTechWeaponManager.instance.Mech.GetComponent<OnMouseDownOnUnit>().OnClick();
            }
            for (int i = 0, L = armys.Length; i < L; i++) {
                if (armys[i].playerName == GameManager.Instance.NameOfPlayerWhoCanControl && !armys[i].isSelected()
                ) {
                    armys[i].GetComponent<OnMouseDownOnUnit>().OnClick();
                }
            }
            isRadio = wasRadio;
        }
		else
		{
            isRadio = false;
            button.GetComponentInChildren<Text>().text = "ALL";
			ArmyStatus[] armys = FindObjectsOfType<ArmyStatus>();
            for (int i = 0, L = armys.Length; i < L; i ++) {

                // Only units that are already selected get clicked, so the toggling OnClick leaves
                // them deselected; the mech is not touched on this path.
                if (armys[i].playerName == GameManager.Instance.NameOfPlayerWhoCanControl && armys[i].isSelected() && armys[i].GetComponent<ArmyStatus>() != null) {
					
					armys[i].GetComponent<OnMouseDownOnUnit>().OnClick();
                }
			}
            isRadio = wasRadio;
        }
	}
	
	/// <summary>
	/// Calls OnClick on every own army whatever its selection, so units that were already selected
	/// are toggled too.
	/// </summary>
	public void OnAllArmyClickButtonDown()
	{
        bool wasRadio = false;

        // isRadio is turned off only if it was on, and wasRadio records that so it is restored exactly as
        // found.
        if (isRadio == true)
        {
            isRadio = false;
            wasRadio = true;
        }

        // 选择士兵
        ArmyStatus[] armys = FindObjectsOfType<ArmyStatus>();
		for(int i = 0, L = armys.Length; i < L; i ++) {
			if(armys[i].playerName == GameManager.Instance.NameOfPlayerWhoCanControl) {
				armys[i].GetComponent<OnMouseDownOnUnit>().OnClick();
            }
		}

        if (wasRadio == true)
        {
            isRadio = true;
        }
    }
	
	public void OnAllArmyCancelButtonDown()
	{
        bool wasRadio = false;

        if (isRadio == true)
        {
            isRadio = false;
            wasRadio = true;
        }

        ArmyStatus[] armys = FindObjectsOfType<ArmyStatus>();
        // Deselects only own units that are currently selected and leaves all others untouched,
        // unlike OnAllArmyClickButtonDown.
        for (int i = 0; i < armys.Length; i ++) {
			if(armys[i].playerName == GameManager.Instance.NameOfPlayerWhoCanControl  && armys[i].isSelected()) {
				armys[i].GetComponent<OnMouseDownOnUnit>().OnClick();
			}
		}

        if (wasRadio == true)
        {
            isRadio = true;
        }

    }
    public void SingleChooseButton()
    {
        DrawRectSelectionBox.instance.RectModeOn = !DrawRectSelectionBox.instance.RectModeOn;
    }
    public void DoubleChooseButton()
    {

        isRadio = !isRadio;
    }

    public void OnEnemyAutoAttackButtonDown()
    {
        ArmyStatus[] armys = FindObjectsOfType<ArmyStatus>();

        for (int i = 0; i < armys.Length; i++)
        {
            // Armies are picked when their name does not match the controlling player, while mechs
            // below must match NameOfPlayerWhoCannotControl exactly.
            if (armys[i].playerName != GameManager.Instance.NameOfPlayerWhoCanControl)
            {
                armys[i].GetComponent<UnitStatus>().SetAutoAttack(true);
            }
        }
        MechStatus[] mechs = FindObjectsOfType<MechStatus>();
        for (int i = 0; i < mechs.Length; i++)
        {
            if (mechs[i].playerName == GameManager.Instance.NameOfPlayerWhoCannotControl)
            {
                mechs[i].GetComponent<UnitStatus>().SetAutoAttack(true);
            }
        }

    }

    public void OnWeAttackButtonDown()
    {
        ArmyStatus[] armys = FindObjectsOfType<ArmyStatus>();

        for (int i = 0, L = armys.Length; i < L; i++)
        {
            if (armys[i].playerName == GameManager.Instance.NameOfPlayerWhoCanControl)
            {

                armys[i].GetComponent<UnitStatus>().SetAutoAttack(true);
            }
        }
        MechStatus[] mechs = FindObjectsOfType<MechStatus>();
        for (int i = 0; i < mechs.Length; i++)
        {
            if (mechs[i].playerName == GameManager.Instance.NameOfPlayerWhoCanControl)
            {
                mechs[i].GetComponent<UnitStatus>().SetAutoAttack(true);
            }
        }
    }

    /// <summary>
    /// Runs the enemy pass and then the own pass, so every army, and the mechs of both named
    /// players, end with auto-attack on.
    /// </summary>
    public void OnBothAttackButtonDown()
    {
        OnEnemyAutoAttackButtonDown();
        OnWeAttackButtonDown();
    }

    /// <summary>
    /// 显示或者隐藏单位血条
    /// </summary>
    public void OnShowOrHideHpAndLevelButtonDown()
    {
        isShowHpAndLevel = !isShowHpAndLevel;
        // The flag flips before the loop, so every UnitUI refresh runs after the change.
        UnitUI[] uis = FindObjectsOfType<UnitUI>();
        for (int i = 0, L = uis.Length; i < L; ++i)
        {
            uis[i].ShowOrHideHpAndLevl();
        }
    }

    public void OnChuanSongMenButtonClick()
    {
        // ChuanSongMenIsDone makes this one-shot. The prefab spawns once at (0, 0, 0.3), turned
        // 180 degrees around y, under this object's parent. Four seconds later
        // ChuanSongMenDisappear becomes true.
        if (!ChuanSongMenIsDone)
        {
            GameObject g = Instantiate(chuanSongMenPrefab, new Vector3(0, 0, 0.3f), Quaternion.Euler(0, 180, 0));
            g.transform.parent = transform.parent;
            ChuanSongMenIsDone = true;
            // The coroutine is started by name, so the method must stay named Disappear.
            StartCoroutine("Disappear");
        }
    }

    IEnumerator Disappear()
    {
        yield return new WaitForSeconds(4);
        ChuanSongMenDisappear = true;

    }
    /// <summary>
    /// Shows the recharge image and the TeHuiLiBao panel and hides CaiLiaoChongZhi;
    /// UIParticleLabPanel repeats the same three calls when a purchase cannot be paid.
    /// </summary>
    public void OnClickRecharge()
    {
        UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
        UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
    }

    public Sprite AllChoose;
    public Sprite CancelChoose;

    private string playerName;

    public string url = "https://itunes.apple.com/us/app/bloody-labs/id1192949996?l=zh&ls=1&mt=8";
    /// <summary>
    /// Opens whatever address the url field holds, and the inspector can override that field.
    /// </summary>
    public void OnClickMore()
	{
		Application.OpenURL(url);
	}
}
