using UnityEngine;

public class RandomDaoHangMuBiao : MonoBehaviour
{
    public GameObject DaoHangDian;
    public float ShowTime;
    public Vector3 oldPos;
    public Vector3 newPos;
    public float f;
    // Start is called before the first frame update
    void Start()
    {
        ShowTime = Time.time;

    }

    // Update is called once per frame
    void Update()
    {
        // f starts at 0, so the first frame picks a destination.
        if (Time.time - ShowTime > f)
        {
            oldPos = DaoHangDian.transform.position;
            newPos = new Vector3(Random.Range(-0.8f, 0.8f), 0, Random.Range(-0.8f, 0.8f));
            f = Random.Range(30f, 50f);
            ShowTime = Time.time;
        }
        // The factor reaches 1 after five seconds and Lerp clamps it. The point then rests at
        // newPos until the next pick, 30–50 s later.
        DaoHangDian.transform.position = Vector3.Lerp(oldPos, newPos, (Time.time - ShowTime) * 0.2f);
    }
}
