/*
 * Runs the timed enemy invasion of the home base. While atHome, a countdown of 240 to 899 s
 * triggers a warning, hides the match, area and adventure buttons, spawns the enemy army after 10
 * s and orders an attack after 14 s. Once the enemy root is empty after the army has arrived, the
 * buttons return, a challenge counter advances, a new area unlocks, and the next countdown is
 * drawn from 300 to 1800 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyInvation : MonoBehaviour
{
    public static EnemyInvation instance;
    public float curTime;

    public float InvadeEventTimeInterval;
    public bool isInvaded;

    public bool atHome;
    private bool isEnemyArrived;

    private AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        // The int overload excludes 900.
        InvadeEventTimeInterval = Random.Range(240, 900);
    }

    // Update is called once per frame
    void Update()
    {
        // Leaving home pauses the countdown without resetting it.
        if (atHome)
        {
            if (!isInvaded)
            {
                curTime += Time.deltaTime;
                if (curTime > InvadeEventTimeInterval)
                {
                    curTime = 0;
                    isInvaded = true;
                    UnitInfo.instance.InvokeHideXiaFangTiShi(10, "未知敌军入侵，准备迎战","Warning!Enemy Attack!Prepare for battle");
                    MatchPlayerManage._instance.MatchButton.SetActive(false);
                    BaseAreaManager.instance.SwitchAreaBtn.gameObject.SetActive(false);
                    AdventureModeManager.instance.AdventureButton.SetActive(false);
                    Invoke("StartInvation", 10.0f);
                    Invoke("AutoAttack", 14.0f);
                    audioSource.Play();
                }
            }
            else
            {
                // isEnemyArrived keeps the empty-enemy check from ending the invasion during the
                // roughly 11 s before the army exists.
                if (WinOrLose.instance.enemy.childCount<1 && isEnemyArrived)
                {
                    isInvaded = false;
                    isEnemyArrived = false;
                    UnitInfo.instance.InvokeHideXiaFangTiShi(5, "干得不错，敌人已被击退","Well done!Enemy has been fought back");
                    if (ChallengeQuary.InQuary[4])
                    {
                        ChallengeQuary.instance.updateQuary(4, 1);
                    }
                    // The int overload gives 300 to 1800 s.
                    InvadeEventTimeInterval = Random.Range(300, 1801);
                    // The match button comes back only at base 0.
                    if (BaseAreaManager.instance.BaseIndex == 0)
                    {
                        MatchPlayerManage._instance.MatchButton.SetActive(true);
                    }
                    BaseAreaManager.instance.UnlockNewArea();
                    AdventureModeManager.instance.AdventureButton.SetActive(true);
                }
            }
        }
    }

    private void StartInvation()
    {
        ChuanSongMen.Instance.RandomEnemy();
        StartCoroutine(ChuanSongMen.Instance.InitArmy("BBB"));
        // Arrival is marked 1.1 s after spawning starts, 11.1 s after the warning.
        Invoke("EnemyArrive", 1.1f);
    }

    private void EnemyArrive()
    {
        isEnemyArrived = true;
    }

    public void AutoAttack()
    {
        UIManager.Instance.OnBothAttackButtonDown();
    }
}
