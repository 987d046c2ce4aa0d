/*
 * Chat panel controller: text posted to MsgQueue, under a lock so other threads can add to it, is
 * taken one message per frame in Update, cut by CollectMsg into width-limited pieces on
 * OutputQueue, and shown one piece per frame by ShowMsg as a new Text child of MsgBox. The panel
 * is opened and closed with animation clips, and connect and disconnect go through
 * AsynClient.instance while the button icon is swapped. Awake sets the static instance that other
 * scripts use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using System;

public class MessageManager : MonoBehaviour {

    public static MessageManager instance; //静态实例，用来方便调用我们类的变量和方法
    /// <summary>
    /// Width budget for one displayed line; a character counts 2 if its UTF-16 high byte is
    /// nonzero, otherwise 1.
    /// </summary>
    public int msgLength;
    public InputField Input_Field;//当前用户输入的字符串
    public Image btn;
    public Sprite[] swapImg;//连接，断开，正在连接按钮对应的Image组件
    private Animation m_anim;//UI打开关闭按钮按钮利用动画
    private bool Opened;//判断界面是开启还是关闭

    public RectTransform MsgBox;//消息实际呈现的位置（Content）
    public GameObject TextPrefab;

    public Queue<string> MsgQueue = new Queue<string>();//消息队列，用于啥都不干的时候的弹消息
    public Queue<string> OutputQueue = new Queue<string>();//输出队列，太长了会分批输出

    private void Awake() {//脚本生成对象的时候优先执行的方法，生成对象的时候单独这么一次执行，不重复执行
        instance = this;//初始化静态实例
        m_anim = GetComponent<Animation>();
    }

    private void Update() {//我们以后每帧会做的方法，生成对象以后，整个程序运行周期内每帧都执行这个方法，可以用计时器啊，累加器啊什么的
        // Same lock that producers such as GetThreadMaxLimit take when they enqueue.
        lock (MsgQueue) {
            if(MsgQueue.Count > 0) {
                CollectMsg(MsgQueue.Dequeue());
            }
        }
        if(OutputQueue.Count > 0) {
            ShowMsg(OutputQueue.Dequeue());
        }
        // Keeps the list near 40 lines by removing the oldest one; Destroy is deferred to the end
        // of the frame.
        if(MsgBox.childCount > 40) {
            Destroy(MsgBox.GetChild(0).gameObject);
        }
    }
    private void OnDisable() { }

    //下面这些都是各种事件发生后会做的事情，可以稍微看一下
    public void CloseImediatly()//关闭时调用的方法
    {
        if (m_anim != null && m_anim.isPlaying) {
            m_anim.Stop();
        }
        // Snaps the panel to a fixed position with no animation, in place of the close clip.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(850, -150);
        btn.transform.GetChild(0).GetComponent<Image>().sprite = swapImg[1];//连接已断开，当前状态图标设置为断开
        btn.gameObject.SetActive(true);//打开连接按钮
        AsynClient.instance.DisconnectFromServer();
        Opened = false;
    }

    public void Swap()	//切换UI界面的开启关闭的方法
    {
        if (!Opened) {
            Open();
        } else {
            Close();
        }
    }

    public void Open() //打开UI界面方法
    {
        btn.gameObject.SetActive(false);
        m_anim.clip = m_anim.GetClip("ChatRoomAnim");
        m_anim.Play();
        Opened = true;
    }

    public void Close() //关闭UI界面方法
    {
        if (Opened) {
            btn.gameObject.SetActive(true);
            m_anim.clip = m_anim.GetClip("ChatRoomAnimClose");
            m_anim.Play();
            Opened = false;
        }
    }

    public void Connect() //连接用方法
    {
        AsynClient.instance.AsynConnect();
        btn.transform.GetChild(0).GetComponent<Image>().sprite = swapImg[0];//连接正在进行，当前状态图标设置为正在进行
        btn.gameObject.SetActive(true);//打开连接按钮
    }
    public void Disconnect() {//断开连接用
        btn.transform.GetChild(0).GetComponent<Image>().sprite = swapImg[1];//连接已断开，当前状态图标设置为断开
        btn.gameObject.SetActive(true);//打开连接按钮
        AsynClient.instance.DisconnectFromServer();
    }

    public void CollectMsg(string msg) {
        string newMsg = msg;
        int len = 0;
        for(int i = 0; i < newMsg.Length; i++) {
            Byte[] ch = BitConverter.GetBytes(newMsg[i]);
            if (ch[1] > 0) {
                len += 2;
            } else {
                len += 1;
            }
            // The character that reaches the limit starts the next piece; i = -1 restarts the scan
            // at 0 on the remainder. With msgLength 4, "abcdef" hits 4 at i=3, so "abc" is queued
            // and "def" follows.
            if (len >= msgLength) {
                string str = newMsg.Substring(0, i);
                OutputQueue.Enqueue(str);
                newMsg = newMsg.Substring(i);
                len = 0;
                i = -1;
            }
        }
        // The leftover under the limit becomes the last piece.
        if (newMsg.Length > 0) {
            OutputQueue.Enqueue(newMsg);
        }
    }
    public void ShowMsg(string msg) {
        if (MsgBox.childCount > 40)
            Destroy(MsgBox.GetChild(0).gameObject);
        GameObject newText = GameObject.Instantiate(TextPrefab, MsgBox);
        newText.GetComponent<Text>().text = msg;
        //用来把内部空间的滚动视窗向下移动一点点
        if (MsgBox.childCount > 10 && MsgBox.childCount < 40) {
            MsgBox.anchoredPosition = new Vector2(0, (MsgBox.childCount - 11) * 1400f / 40f);
        }
    }

}
