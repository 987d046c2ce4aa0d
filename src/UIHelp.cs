/*
 * Opens or closes the help image and pauses the game through Time.timeScale while it is shown.
 * Switch2Img offsets the index by 3 in Chinese, so imgs holds the English pages first; in Chinese,
 * index 1 shows imgs[4].
 */
using UnityEngine;
using UnityEngine.UI;
public class UIHelp : MonoBehaviour
{
    public GameObject Img_Help;
    public Sprite[] imgs;

    public void SwitchHelp()
    {
        if (Img_Help.activeInHierarchy)
        {
            Img_Help.SetActive(false);
            Time.timeScale = 1f;
        }
        else
        {
            Img_Help.SetActive(true);
            Switch2Img(0);
            Time.timeScale = 0f;
        }
    }
    public void Switch2Img(int index)
    {
        if (ChangeLanguage.isOnClickBtn_Chinese)
        {
            Img_Help.GetComponent<Image>().sprite = imgs[index + 3];
        }
        else
        {
            Img_Help.GetComponent<Image>().sprite = imgs[index];
        }
    }
}
