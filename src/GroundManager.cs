/*
 * Switches the active ground object and the matching sky, halo and light look, and drives the
 * map-select panel. A coroutine slides six map items sideways with wrap-around, and open and close
 * animations play on the panel. ChangeGround indexes groundList, SkyTextures and HaloColor with
 * the same number, so all three need an entry for each ground index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GroundManager : MonoBehaviour
{

    public MeshRenderer SkySphere1;
    public MeshRenderer SkySphere2;
    public MeshRenderer Halo;
    public Color YanJiangColor;
    public Color[] HaloColor;
    public Texture[] SkyTextures;
    public Light dirLight;

    public Animation MapAnim;

    public const int MapCount = 6;
    public UIMapItem[] Maps;
    public int RegisterMap = 0;

    public static GroundManager instance;

    public List<GameObject> groundList;

    private void Awake()
    {
        instance = this;
        MapAnim.gameObject.SetActive(true);
    }

    /// <summary>
    /// Change Ground
    /// </summary>
    /// <param name="groundIndex"></param>
    public void ChangeGround(int groundIndex)
    {
        // Every ground is hidden first so that only the requested one stays active.
        HideAll();
        groundList[groundIndex].SetActive(true);

        // Ground 5 alone uses the first sky sphere; every other ground uses the second, tinted
        // YanJiangColor for ground 2 and white otherwise, so a tint from ground 2 does not carry
        // over.
        if (groundIndex == 5)
        {
            SkySphere1.gameObject.SetActive(true);
            SkySphere2.gameObject.SetActive(false);
            SkySphere1.material.mainTexture = SkyTextures[groundIndex];
        }
        else
        {
            SkySphere2.gameObject.SetActive(true);
            SkySphere1.gameObject.SetActive(false);
            if (groundIndex == 2)
            {
                SkySphere2.material.color = YanJiangColor;
            }
            else
            {
                SkySphere2.material.color = Color.white;
            }
            SkySphere2.material.mainTexture = SkyTextures[groundIndex];
        }
        Halo.material.SetColor("_TintColor", HaloColor[groundIndex]);
        // Light colour is warm red for ground 2, pale orange for ground 0 and near-white for the
        // rest.
        if (groundIndex == 2)
        {
            dirLight.color = new Color(1.0f, 0.40f, 0.25f);
        }
        else if (groundIndex == 0)
        {
            dirLight.color = new Color(1.0f, 0.82f, 0.66f);
        }
        else
        {
            dirLight.color = new Color(1.0f, 0.95f, 0.84f);
        }





    }


    private void Update()
    {
    }

    //隐藏所有地图
    public void HideAll()
    {
        foreach (var ground in groundList)
        {
            ground.SetActive(false);
        }
    }

    //选择地图
    public void OnRegisterChooseMap(int MapIndex)
    {

        // The chosen index is only stored here and the panel closes; ChangeGround is not called.
        RegisterMap = MapIndex;
        PlayAnim(false);


    }

    //地图地图左右移动
    public IEnumerator MapMove(bool isLeft)
    {
        float t = 0;
        // Each call shifts every map by 600 local units to the left or right.
        float moveDis = 600;
        for (int i = 0; i < MapCount; i++)
        {
            Maps[i].startPos = Maps[i].transform.localPosition;
            // Buttons stay disabled for the whole slide, so a click cannot land mid-move.
            Maps[i].mapBtn.interactable = false;
            if (isLeft)
            {
                Maps[i].targetPos = Maps[i].transform.localPosition + Vector3.left * moveDis;
            }
            else
            {
                Maps[i].targetPos = Maps[i].transform.localPosition + Vector3.right * moveDis;
            }


        }
        while (t < 1)
        {
            // t grows by twice the frame time, so the slide lasts about half a second; Lerp clamps
            // any t past 1.
            t += Time.deltaTime * 2f;
            for (int i = 0; i < MapCount; i++)
            {
                Maps[i].transform.localPosition = Vector3.Lerp(Maps[i].startPos, Maps[i].targetPos, t);
            }
            yield return null;
        }
        for (int i = 0; i < MapCount; i++)
        {
            Maps[i].mapBtn.interactable = true;
            // Snapping to the target removes any overshoot left by the last frame.
            Maps[i].transform.localPosition = Maps[i].targetPos;
            // Items pushed beyond the edges wrap around: below x -1700 they jump to x 1800, above
            // 2300 they jump to x -1200, and y and z are reset to zero.
            if (Maps[i].transform.localPosition.x < -1700)
            {
                Maps[i].transform.localPosition = Vector3.right * 1800;
            }
            else if (Maps[i].transform.localPosition.x > 2300)
            {
                Maps[i].transform.localPosition = Vector3.left * 1200;
            }
        }
    }

    /// <summary>
    /// Play Open Or Close Anim
    /// </summary>
    /// <param name="open"></param>
    public void PlayAnim(bool open)
    {

        if (open)
        {
            MapAnim.Play("MapPanelAnimOpen");
        }
        else
        {
            MapAnim.Play("MapPanelAnimClose");
        }
    }

}
