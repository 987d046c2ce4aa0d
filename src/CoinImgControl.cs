/*
 * Plays a short pulse on coin_img once startTime is set. For the first 0.2 s of mytimer the scale
 * grows until x reaches 1.1, and from 0.2 to 0.4 s it shrinks back toward 1. The static instance
 * lets other code reach this controller.
 */
using UnityEngine;

public class CoinImgControl : MonoBehaviour
{
    public static CoinImgControl instance;
    public GameObject coin_img;
    public float coin_speedx;
    public float coin_speedy;
    public float mytimer;
    public bool startTime;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (startTime)
        {
            // mytimer is not reset in this class, so after 0.4 s the image stays as it is until
            // other code resets the timer.
            mytimer = mytimer + Time.deltaTime;
            if (mytimer < 0.2f)
            {
                if (coin_img.GetComponent<RectTransform>().localScale.x < 1.1f)
                {
                    coin_img.GetComponent<RectTransform>().localScale = coin_img.GetComponent<RectTransform>().localScale + new Vector3(coin_speedx * Time.deltaTime, coin_speedy * Time.deltaTime, 0);
                }

            }

            if (0.2f < mytimer && mytimer < 0.4f)
            {
                if (coin_img.GetComponent<RectTransform>().localScale.x > 1)
                {
                    coin_img.GetComponent<RectTransform>().localScale = coin_img.GetComponent<RectTransform>().localScale - new Vector3(coin_speedx * Time.deltaTime, coin_speedy * Time.deltaTime, 0);
                }

            }
        }


    }
}
