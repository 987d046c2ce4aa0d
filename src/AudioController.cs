/*
 * Plays one AudioSource with a clip and volume picked per unit action: idle, run, two attacks and
 * death. Clips come from clip by fixed index and volumes from volums by index. The source never
 * loops, so each call to a play method sounds its clip once.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioSource AudioPlay;

    public AudioClip[] clip;

    public float lastTime = 0;

    public float[] volums;

    public float f = 0;


    void Start()
    {
        lastTime = Time.time;
        AudioPlay.loop = false;
        if (volums == null || volums.Length == 0)
        {
            // Fallback used when the inspector gives no volumes: four entries, indexed 0 idle, 1
            // run, 2 both attacks, 3 death.
            volums = new float[] { 0.1f, 0.1f, 0.2f, 1.0f };
        }
    }

    //1  待机
    public void PlayAudioIdle()
    {
        // The integer overload of Random.Range excludes its upper bound, so f is a whole number of
        // seconds from 7 to 14.
        f = Random.Range(7, 15);
        for (int i = 0; i < clip.Length; i++)
        {
            // Once the idle clip is assigned, lastTime becomes the current time, so later passes
            // of the loop find the gap near zero and change nothing.
            if (Time.time - lastTime > f)
            {
                AudioPlay.clip = clip[0];
                AudioPlay.volume = volums[0];
                lastTime = Time.time;
            }
        }
        // Play runs even when the interval has not passed, so it restarts whatever clip is already
        // assigned.
        AudioPlay.Play();

    }
    //2 移动
    public void PlayAudioRun()
    {
        // The clip and volume are swapped only when a different clip is loaded; Play below
        // restarts the clip either way.
        if (AudioPlay.clip != clip[1])
        {
            AudioPlay.clip = clip[1];
            AudioPlay.volume = volums[1];
        }

        AudioPlay.Play();
    }

    //3 攻击
    public void PlayAudioAttack()
    {
        if (AudioPlay.clip != clip[2])
        {
            AudioPlay.clip = clip[2];
            AudioPlay.volume = volums[2];
        }

        AudioPlay.Play();
    }

    //3 攻击
    public void PlayAudioAttack2()
    {
        if (AudioPlay.clip != clip[4])
        {
            AudioPlay.clip = clip[4];
            // The second attack uses clip[4] but shares the first attack's volume slot, volums[2].
            AudioPlay.volume = volums[2];
        }

        AudioPlay.Play();
    }

    // 4 死亡
    public void PlayAudioDeath()
    {
        // Play sits inside the check, so repeated death calls do not restart the death clip once
        // it is loaded.
        if(AudioPlay.clip != clip[3])
        {
            AudioPlay.clip = clip[3];
            AudioPlay.volume = volums[3];
            AudioPlay.Play();
        }
        
    }
}
