/*
 * Moves a projectile forward once Tossed is set and damages the first Army, Building or Mech
 * collider it enters, then destroys itself. Start turns the collider off so no trigger fires
 * before the toss. The first Update after Tossed re-enables it, schedules destruction after four
 * seconds and, when isDuYe is set, shows the first child.
 */
using UnityEngine;
/// <summary>
/// 标枪子弹
/// </summary>
public class BiaoQiang : MonoBehaviour {
    public float damage;
    /// <summary>
    /// 是否飞出去
    /// </summary>
    public bool Tossed;
    /// <summary>
    /// 是否毒液
    /// </summary>
    public bool isDuYe;
    public float Speed;
    public float DelayTime2Destroy;
    /// <summary>
    /// Keeps the one-time setup in Update to a single run per toss.
    /// </summary>
    bool init;//是否初始化
    Collider col;

    private void Start()
    {
        col = GetComponent<Collider>();//标枪碰撞体组件，用于生效或关闭触发器
        col.enabled = false;
    }
    void Update () {
        if(Tossed)
        {
            if(!init)
            {
                col.enabled = true;
                Destroy(gameObject,4);
                if(isDuYe)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                init = true;
            }
            // Local forward at Speed units per second.
            transform.Translate(Vector3.forward * Speed * Time.deltaTime);
        }

    }
    private void OnTriggerEnter(Collider other)
    {
        if(Tossed)
        {
            if (other.CompareTag("Army") || other.CompareTag("Building")||other.CompareTag("Mech"))
            {
                // Tagged objects without UnitStatus take no damage but still destroy the
                // projectile.
                if(other.GetComponent<UnitStatus>()!=null)
                {
                    other.GetComponent<UnitStatus>().GetDamage(damage);
                }
                Destroy(gameObject);
                
            }
            
        }
       
    }


}
