using UnityEngine;

public class JinBiMove : MonoBehaviour {
	public float speed = 0;
	public float speed1 = 0; 
	float speed2;
	float speed3;
	public Transform jinbiPos;
	public Vector3 targetPos;
	public int Award_Coin = 0;
	float progress = 0;
	bool arrived = false;
	Vector3 startpos;
	// Use this for initialization
	void Awake () {
		jinbiPos = GameManager.Instance.JinBiPos;
		transform.LookAt(jinbiPos.transform);
		 startpos = transform.position;	
	}

	// Update is called once per frame
	void Update () {
		 
		if(arrived == false)
		{
			if(Vector3.Distance(jinbiPos.transform.position,transform.position)>4){
			GameManager.Instance.playerWhoCanControl.AddCoin_withoutdelay(Award_Coin);
			GetComponent<AudioSource>().Play();
			GetComponent<ParticleSystem>().Pause();
			GetComponent<ParticleSystem>().Clear();
			arrived = true;
			Destroy(this.gameObject,1f);
			}
		 
			progress += Time.deltaTime*speed;
		// progress goes from 0 to 1 at speed per second. The sine adds one wave of height speed1 along
		// up: +speed1 at progress=0.25, -speed1 at 0.75, zero at both ends.
		transform.position = startpos + Vector3.Lerp(Vector3.zero,jinbiPos.transform.position - startpos ,progress) + transform.up*speed1*Mathf.Sin(Mathf.Lerp(-2*Mathf.PI,0,progress));
		
		// Lerp clamps progress at 1, so the coin lands on the target; arrived prevents crediting twice.
		if(Vector3.Distance(transform.position,jinbiPos.transform.position)<0.02f)
		{ GameManager.Instance.playerWhoCanControl.AddCoin_withoutdelay(Award_Coin);
			GetComponent<AudioSource>().Play();
			GetComponent<ParticleSystem>().Pause();
			GetComponent<ParticleSystem>().Clear();
			arrived = true;
			Destroy(this.gameObject,1f);}
		}
	}
}
