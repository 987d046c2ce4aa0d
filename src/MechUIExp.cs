using UnityEngine;
using UnityEngine.UI;

public class MechUIExp : MonoBehaviour
{
    public MechStatus Mech;
    public Slider expSlider;
    // Start is called before the first frame update
    void Start()
    {
        // The experience bar is removed for player "BBB", since the experience values come from
        // the single shared manager.
        if (Mech.playerName == "BBB")
        {
            Destroy(expSlider.gameObject);
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        expSlider.value = HighTechWeaponManager.instance.MechCurEXP / HighTechWeaponManager.instance.MechMaxEXP;
    }
}
