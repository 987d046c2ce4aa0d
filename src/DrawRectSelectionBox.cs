/*
 * Lets the player drag a screen rectangle with the left mouse button while RectModeOn is set, and
 * selects the units inside it. Update records the press and the current corner. A drag counts only
 * when held longer than Time2Seclect. On release, Selected clears the current selection and adds
 * the mech and each "AA" army whose screen position lies inside the box. OnRenderObject draws the
 * box in pixel space while the button is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawRectSelectionBox : MonoBehaviour
{
	public static DrawRectSelectionBox instance;
    public Material rectmat;
    public bool RectModeOn;
    public bool canSelect=false;
    private bool startdraw;

    private Vector3 startPos, endPos;
    private float timer;
    /// <summary>
    /// Hold threshold in seconds. With 0.2, a press released after 0.15 s draws a box briefly but
    /// selects nothing.
    /// </summary>
    public float Time2Seclect=0.2f;
    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (RectModeOn)
        {
            if (Input.GetMouseButtonDown(0))
            {
                startPos = Input.mousePosition;
                timer=0f;
            }
            if (Input.GetMouseButton(0))
            {
                timer += Time.deltaTime;
                // timer restarts at 0 on each press, so the threshold is measured per drag.
                if (timer > Time2Seclect)
                {
                    canSelect = true; 
                }
                // The box is drawn from the first held frame, before the threshold is reached.
                startdraw = true;
                endPos = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                startdraw = false;
                // canSelect is cleared before selecting, so the next drag must pass the threshold
                // again.
                if (canSelect)
                {
                    canSelect = false;
                    Selected();
                }
            }
        }
    }
    void Selected()
    {
        // isRadio is false only during the cancel call and is restored to true right after it.
        UIManager.Instance.isRadio = false;
        UIManager.Instance.OnAllArmyCancelButtonDown();
        UIManager.Instance.isRadio = true;
        GameManager.Instance.beSelectedArmys.Clear();
        var allArmys = FindObjectsOfType<ArmyStatus>();
        if (HighTechWeaponManager.instance.Mech != null)
        {
            Vector3 screenpos = Camera.main.WorldToScreenPoint(HighTechWeaponManager.instance.Mech.transform.position);
            // Min and max make the test work in any drag direction. For example, a start of
            // (100,300) and an end of (400,100) give x 100..400 and y 100..300. The comparisons
            // are strict, so a unit exactly on an edge is left out.
            if (screenpos.x > Mathf.Min(startPos.x, endPos.x) && screenpos.x < Mathf.Max(startPos.x, endPos.x) && screenpos.y > Mathf.Min(startPos.y, endPos.y) && screenpos.y < Mathf.Max(startPos.y, endPos.y))
            {
                GameManager.Instance.SelectArmy(HighTechWeaponManager.instance.Mech);
            }
        }
        var armys = new List<ArmyStatus>();
        for (int j = 0, jmax = allArmys.Length; j < jmax; j++)
        {
            // Only armies whose playerName is "AA" can be box-selected.
            if (allArmys[j].playerName == "AA")
                armys.Add(allArmys[j]);
        }
        for (int i = 0, max = armys.Count; i < max; i++)
        {
            Vector3 screenpos = Camera.main.WorldToScreenPoint(armys[i].transform.position);
            if (screenpos.x > Mathf.Min(startPos.x, endPos.x) && screenpos.x < Mathf.Max(startPos.x, endPos.x) && screenpos.y > Mathf.Min(startPos.y, endPos.y) && screenpos.y < Mathf.Max(startPos.y, endPos.y))
            {
                GameManager.Instance.SelectArmy(armys[i]);
            }
        }
    }

    void OnRenderObject()
    {
        if (startdraw)
        {
            GL.PushMatrix();
            rectmat.SetPass(0);
            // LoadPixelMatrix maps vertices to screen pixels, so the mouse positions can be used
            // directly as coordinates.
            GL.LoadPixelMatrix();
            // A filled quad using rectmat, followed by four separate line segments that form the
            // border.
            GL.Begin(GL.QUADS);
            GL.Vertex3(startPos.x, startPos.y, 0);
            GL.Vertex3(endPos.x, startPos.y, 0);
            GL.Vertex3(endPos.x, endPos.y, 0);
            GL.Vertex3(startPos.x, endPos.y, 0);

            GL.End();
            GL.Begin(GL.LINES);
            GL.Vertex3(startPos.x, startPos.y, 0);
            GL.Vertex3(endPos.x, startPos.y, 0);
            GL.End();
            GL.Begin(GL.LINES);
            GL.Vertex3(startPos.x, endPos.y, 0);
            GL.Vertex3(endPos.x, endPos.y, 0);
            GL.End();
            GL.Begin(GL.LINES);
            GL.Vertex3(startPos.x, startPos.y, 0);
            GL.Vertex3(startPos.x, endPos.y, 0);
            GL.End();
            GL.Begin(GL.LINES);
            GL.Vertex3(endPos.x, startPos.y, 0);
            GL.Vertex3(endPos.x, endPos.y, 0);
            GL.End();
            GL.PopMatrix();
            GL.Flush();
        }
    }
}
