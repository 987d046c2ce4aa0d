/*
 * Scrolls the main texture sideways on this renderer's material.
 */
using UnityEngine;

public class JiGuang : MonoBehaviour {
    Material material;
    float myTimer;

    void Start()
    {
        material = this.GetComponent<Renderer>().material;
    }
    void Update()
    {
        // The offset drops by 4 per second and resets to 1 at zero, so one cycle lasts a quarter
        // second.
        myTimer -= Time.deltaTime * 4;
        if (myTimer <= 0)
        {
            myTimer = 1;
        }
        material.SetTextureOffset("_MainTex", new Vector2(myTimer, 0));
    }
}
