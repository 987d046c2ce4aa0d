/*
 * Runs a transition on this object's Renderer. After a random delay, a dissolve value on
 * firstMaterial falls while yinYing fades in. The renderer then swaps to secondMaterial, and its
 * emission blends from the GameManager's starting colour to an army colour, after which the unit's
 * UnitAttack is allowed to attack. A separate timer fades TempBuilding in and out, then destroys
 * it. Start fills status, the colours and totalTime, and Update reads all of them.
 */
using UnityEngine;

public class SetShader : MonoBehaviour
{
    public float changeShaderTime = 5;
    public float changeColorTime = 1.5f;
    bool isChangeShader = false;
    /// <summary>
    /// Value written to _DissolveSlider; it counts down to stepRadio.
    /// </summary>
    private float radio = 0.8f;
    bool isChangeColor = false;
    Color initEmissionColor;
    public Color setEmissionColor;
    public float stepColorChange;
    float smooth;
    Color currentColor = new Color(0,0,0);

    UnitStatus status;
    bool isRedColor;

    float stepRadio = 0.2f;
    float randomTime;
    float t;

    public Material firstMaterial;
    public Material secondMaterial;

    public GameObject yinYing;
    /// <summary>
    /// Alpha for yinYing, rising by 1 over totalTime seconds.
    /// </summary>
    private float myTimer;         
    private float totalTime;

    public bool hasTwoYinYing;

    public GameObject TempBuilding;
    /// <summary>
    /// Seconds counted once the random delay has passed; it drives TempBuilding.
    /// </summary>
    float showTime = 0;
    bool IsDestroy = false;

    void Start()
    {
        if (yinYing != null)
        {
            yinYing.GetComponent<Renderer>().material.color = new Color(0.3f, 0.3f, 0.3f, 0);
        }

        // Requires yinYing to be assigned and to have at least one child.
        if (hasTwoYinYing)
            yinYing.transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(0.3f, 0.3f, 0.3f, 0);

        // radio still holds 0.8 here, so the defaults give (0.8 - 0.2) * 5 = 3 seconds. This sets
        // the yinYing fade length and the TempBuilding timeline.
        totalTime = (radio - stepRadio) * changeShaderTime;//计时器

        GetComponent<Renderer>().material = firstMaterial;
        // StartChangeShader replaces this 1 with 0.76 straight away.
        GetComponent<Renderer>().material.SetFloat("_DissolveSlider", 1);
        initEmissionColor = GameManager.Instance.initEmissionColor;
        StartChangeShader();
        status = GetComponentInParent<UnitStatus>();
        // A delay of 0 to 2 seconds before anything in Update runs.
        randomTime = Random.Range(0f, 2f);
        // Units of the controlling player take a colour by BaseAreaIndex. All others take the
        // enemy colour and use the isRedColor branch.
        if (status.playerName == GameManager.Instance.NameOfPlayerWhoCanControl)
        {
            setEmissionColor = GameManager.Instance.armyColorOfMyArmy[status.BaseAreaIndex];
            // With changeColorTime 1.5, t grows by about 0.667 per second.
            stepColorChange = 1 / changeColorTime;
        }
        else
        {
            setEmissionColor = GameManager.Instance.armyColorOfEnemy;
            stepColorChange = 1 / changeColorTime;
            isRedColor = true;
        }
    }

    void Update()
    {
        // The whole Update waits out the delay, including the TempBuilding timer.
        if (randomTime >= 0)
        {
            randomTime -= Time.deltaTime;
            return;
        }
        if (isChangeShader)
        {
            // radio falls from 0.76 to 0.2 at 1/changeShaderTime per second, which takes 0.56 * 5
            // = 2.8 s by default. In that time myTimer only reaches 2.8/3 ≈ 0.93, so the alpha is
            // set to 1 at the end.
            radio -= Time.deltaTime / changeShaderTime;
            myTimer += Time.deltaTime / totalTime;
            if (yinYing != null)
            {
                yinYing.GetComponent<Renderer>().material.color = new Color(0.3f, 0.3f, 0.3f, myTimer);
            }
            if (hasTwoYinYing)
                yinYing.transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(0.3f, 0.3f, 0.3f, myTimer);


            GetComponent<Renderer>().material.SetFloat("_DissolveSlider", radio);
            if (radio <= stepRadio)
            {
                // Clamps the slider, moves to secondMaterial with the starting emission and the
                // UnitStatus colour, and starts the emission blend.
                radio = stepRadio;
                GetComponent<Renderer>().material.SetFloat("_DissolveSlider", radio);
                isChangeShader = false;
                GetComponent<Renderer>().material = secondMaterial;
                GetComponent<Renderer>().material.SetColor("_EmissionColor", initEmissionColor);
                GetComponent<Renderer>().material.color = GetComponentInParent<UnitStatus>().initColor;
                isChangeColor = true;
                if (yinYing != null)
                {
                    yinYing.GetComponent<Renderer>().material.color = new Color(0.3f, 0.3f, 0.3f, 1);
                }
                if (hasTwoYinYing)
                    yinYing.transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(0.3f, 0.3f, 0.3f, 1);
            }
        }
        if (isChangeColor)
        {
            if (isRedColor) {
                // Color.Lerp clamps t, so the colour holds at setEmissionColor once t passes 1.
                // This branch ends only when t reaches changeColorTime: with 1.5, that happens
                // after 2.25 s.
                t += stepColorChange * Time.deltaTime;
                currentColor = Color.Lerp(initEmissionColor, setEmissionColor, t);
                // Set before the final colour, so a changeColorTime under 1 still ends on
                // setEmissionColor rather than on a part blend.
                GetComponent<Renderer>().material.SetColor("_EmissionColor", currentColor);
                if (t >= changeColorTime)
                {
                    GetComponent<Renderer>().material.SetColor("_EmissionColor", setEmissionColor);
                    // Attacking is enabled only after the blend has finished.
                    status.GetComponentInChildren<UnitAttack>().SetCanAttack();
                    
                    isChangeColor = false;
                }

            }
            else
            {
                t += stepColorChange * Time.deltaTime;
                currentColor = Color.Lerp(initEmissionColor, setEmissionColor, t);
                // This branch ends once t reaches 1, after changeColorTime seconds. The later
                // SetColor then writes a Lerp at t ≥ 1, which equals setEmissionColor.
                if (t >= 1)
                {
                    GetComponent<Renderer>().material.SetColor("_EmissionColor", setEmissionColor);
                    status.GetComponentInChildren<UnitAttack>().SetCanAttack();
                    
                    isChangeColor = false;
                }
                GetComponent<Renderer>().material.SetColor("_EmissionColor", currentColor);
            }
            
            
            
        }

        showTime += Time.deltaTime;
        // The fade-in covers the last 20% of totalTime, 2.4 s to 3 s by default. Alpha rises by
        // 1/(0.2 * totalTime) per second, about 1 over that window.
        if((totalTime * 0.8) < showTime && showTime < totalTime)
        {
            TempBuilding.GetComponent<Renderer>().material.color += new Color(0, 0, 0, (1 / (totalTime * 0.2f) * Time.deltaTime) );
        }
        if (showTime >= totalTime && !IsDestroy)
        {
            // After totalTime, fades out at the same rate until it is destroyed.
            TempBuilding.GetComponent<Renderer>().material.color -= new Color(0, 0, 0, (1 / (totalTime * 0.2f) * Time.deltaTime));
        }
            

        // Destroyed at totalTime + changeColorTime, 4.5 s by default. IsDestroy keeps the fade-out
        // from touching it afterwards.
        if (showTime > totalTime + changeColorTime)
        {
            Destroy(TempBuilding);
            IsDestroy = true;
        }
    }

    public void StartChangeShader()
    {
        // Restarts the dissolve from 0.76, which is below radio's starting 0.8. It leaves t and
        // myTimer unchanged.
        radio = 0.76f;
        GetComponent<Renderer>().material.SetFloat("_DissolveSlider", radio);
        GetComponent<Renderer>().material.color = GetComponentInParent<UnitStatus>().initColor;
        isChangeShader = true;
    }

    
}
