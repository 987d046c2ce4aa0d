using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A yes/no dialog whose two buttons always hide it and then also run the callbacks passed to Init.
/// Each Init removes the callbacks from the previous Init, so one dialog object can be reused for
/// many prompts.
/// </summary>
public class Dialog : MonoBehaviour
{
    public Text content;
    public Button Yes_Btn, No_Btn;
    public UnityAction Del_OnYes,Del_OnNo;
    void Awake()
    {
        // Hide is added once here and never removed, so both buttons close the dialog whatever
        // callbacks Init sets.
        Yes_Btn.onClick.AddListener(Hide);
        No_Btn.onClick.AddListener(Hide);
    }

    public void Init(string _content, UnityAction _yes, UnityAction _no)
    {
        content.text = _content;
        // The previous callback is removed first, so repeated Init calls leave at most one user
        // callback per button.
        if (Del_OnYes!=null)
        {
            Yes_Btn.onClick.RemoveListener(Del_OnYes);
        }
        Del_OnYes = _yes;
        Yes_Btn.onClick.AddListener(Del_OnYes);

        if (Del_OnNo != null)
        {
            No_Btn.onClick.RemoveListener(Del_OnNo);
        }
        Del_OnNo = _no;
        No_Btn.onClick.AddListener(Del_OnNo);
    }

    public void Init(string _content,UnityAction _yes)
    {
        content.text = _content;
        if (Del_OnYes != null)
        {
            Yes_Btn.onClick.RemoveListener(Del_OnYes);
        }
        Del_OnYes = _yes;
        Yes_Btn.onClick.AddListener(Del_OnYes);

        // With this overload the No button keeps only Hide, because the earlier No callback is
        // removed and cleared.
        if (Del_OnNo != null)
        {
            No_Btn.onClick.RemoveListener(Del_OnNo);
            Del_OnNo = null;
        }
    }
    void Hide()
    {
        gameObject.SetActive(false);
    }
}
