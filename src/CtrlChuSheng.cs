using UnityEngine;

public class CtrlChuSheng : MonoBehaviour
{
    public GameObject ShengChengDian;
    public static CtrlChuSheng instance;
    public bool IsCreateNPC = true;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        ShengChengDian.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The spawn point is shown only while at least one DiBao exists. With IsCreateNPC off, it
        // keeps its last state.
        if (IsCreateNPC)
        {
            if (GameObject.FindObjectOfType<DiBao>() != null)
            {
                ShengChengDian.SetActive(true);
            }
            else
            {
                ShengChengDian.SetActive(false);
            }
        }
    }
}
