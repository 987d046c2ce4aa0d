/*
 * Connects to a TCP server without blocking, sends UTF-8 text behind a 22-byte header holding a
 * packet type and the user's name, and reports received text and errors as strings on
 * MessageManager.instance.MsgQueue. Socket callbacks run on thread-pool threads, so they report
 * through that queue under a lock instead of touching the UI. AsynConnect must run first because
 * it creates clientSocket. Its callback sends one Login packet the first time it succeeds, then
 * starts the receive chain, where each finished read starts the next.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// 信息类型，每个包的前两个字节
/// </summary>
public enum NetBagType
{
    /// <summary>
    /// AddBagHead writes the value as an Int16 in the first two bytes, so Login goes out as 0 and
    /// Message as 1.
    /// </summary>
    Login,
    Message
}

/// <summary>
/// 发送数据的基本传输单位
/// </summary>
public class NetBag
{
    public Int16 InfoLength;//定义一个长度
    public byte[] InfoHead;//读取长度并转换为字节数组
    public string InfoContent;//信息内容
    public NetBagType type;//信息类型判断

    /// <summary>
    /// Only a Message bag gets a length of 18 and InfoHead as those two BitConverter bytes; a Login
    /// bag keeps 0 and null.
    /// </summary>
    public NetBag(NetBagType _type)
    {

        type = _type;
        if(type == NetBagType.Message)
        {
            InfoLength = 18;
            InfoHead = BitConverter.GetBytes(InfoLength);
        }
    }
    

}


/// <summary>
/// 带有包头的TCP异步客户端
/// </summary>
public class AsynClient : MonoBehaviour
{
    public static AsynClient instance;
    public MessageManager msgManager;

    private IPAddress IP_address;
    public int port = 7878;
    public string IP = "127.0.0.1";
    private Socket clientSocket;
    private Thread RecvMsg;

    private void Awake()
    {
        instance = this;
    }
	/// <summary>
	/// Becomes true once the first connect sends its join notice, so a later AsynConnect connects
	/// and receives again without sending another.
	/// </summary>
	private bool login;//防止多次触发
    public void AsynConnect()
    {
        try
        {
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // If IP does not parse, IP_address stays null, the IPEndPoint constructor throws, and
            // the catch below queues the message.
            IPAddress.TryParse(IP, out IP_address);
            // 异步连接模式
            clientSocket.BeginConnect(new IPEndPoint(IP_address, port), (asyncResult) =>
            {
                // Runs on a thread-pool thread, past the surrounding catch: a failed connect is
                // shown here.
                try
                {
                    clientSocket.EndConnect(asyncResult);
                }
                catch (Exception e)
                {
                    lock (MessageManager.instance.MsgQueue) MessageManager.instance.MsgQueue.Enqueue(e.Message);
                    return;
                }
                if (!login)
                {
                    string login_msg = UnitInfo.instance.UserName + (ChangeLanguage.isOnClickBtn_Chinese ? " 加入了游戏" : " joined our game.");
                    AsynSend(login_msg, NetBagType.Login);
                    login = true;//表示发送了一次信息
                }
                AsynReceive();
               
            }, null);
        }
        catch(Exception e)
        {
            lock (MessageManager.instance.MsgQueue) MessageManager.instance.MsgQueue.Enqueue(e.Message);
        }
    }

    public void AsynReceive()
    {
        string receivestr;
        // A fresh 1024-byte buffer per call; each read, however much of a sender's text it holds,
        // is decoded and queued as one string.
        byte[] data = new byte[1024];
        clientSocket.BeginReceive(data, 0, data.Length, 0, (asyncResult) =>
        {
            int lenth;
            try
            {
                lenth = clientSocket.EndReceive(asyncResult);
            }
            catch (ObjectDisposedException)
            {
                // A disconnect closed the socket while the read was pending: the read loop ends.
                return;
            }
            if (lenth > 0)
            {
                receivestr = Encoding.UTF8.GetString(data, 0, lenth);
                lock (MessageManager.instance.MsgQueue) MessageManager.instance.MsgQueue.Enqueue(receivestr);
                AsynReceive();
            }
            else
            {
                clientSocket.Close();
            }
        }, null);
    }

    /// <summary>
    /// 加上协议号和昵称的包头后异步发送信息
    /// </summary>
    public void AsynSend(string msg, NetBagType bagtype)
    {
        try
        {
            byte[] content = Encoding.UTF8.GetBytes(msg);
            content = AddBagHead(content, bagtype);
            clientSocket.BeginSend(content, 0, content.Length, 0, (asynResult) =>
            {
                clientSocket.EndSend(asynResult);
            }, null);
        }
        catch
        {
            lock (MessageManager.instance.MsgQueue) MessageManager.instance.MsgQueue.Enqueue(ChangeLanguage.isOnClickBtn_Chinese ? "发送消息失败，请检查您的网络连接" : "Send failed,please check your connection");
        }
    }

    /// <summary>
    /// Example with name "Bob" and content "hi": bytes 0-1 hold the type, 2-3 the name length 3,
    /// 4-6 "Bob", 7-21 stay zero because a new array starts zeroed, and 22-23 hold "hi", 24 bytes
    /// in all; multi-byte values are in the machine's byte order.
    /// </summary>
    public byte[] AddBagHead(byte[] content, NetBagType bagtype)
    {
        // 把昵称转换为字节数组
        byte[] nameBytes = Encoding.UTF8.GetBytes(UnitInfo.instance.UserName);
        // A name longer than its 18-byte slot is cut at the start of a character that would pass it.
        Int16 nameLength = (Int16)Math.Min(nameBytes.Length, 18);
        while (nameLength < nameBytes.Length && (nameBytes[nameLength] & 0xC0) == 0x80) nameLength--;
        // Example: "a" plus seven three-byte characters is 22 bytes; the cut starts at 18, bytes
        // 18 and 17 continue a character, and byte 16 begins one, so 16 bytes are kept.
        byte[] typeBytes = BitConverter.GetBytes((Int16)bagtype);
        byte[] nameLengthBytes = BitConverter.GetBytes(nameLength);
        // 封包
        byte[] sendMsg = new byte[22 + content.Length];
        Array.Copy(typeBytes, 0, sendMsg, 0, typeBytes.Length);
        Array.Copy(nameLengthBytes, 0, sendMsg, 2, nameLengthBytes.Length);
        Array.Copy(nameBytes, 0, sendMsg, 4, nameLength);
        Array.Copy(content, 0, sendMsg, 22, content.Length);

        return sendMsg;
    }

    public void OnClickSend()
    {
        AsynSend(MessageManager.instance.Input_Field.text, NetBagType.Message);
        MessageManager.instance.Input_Field.text = string.Empty;
    }
    

    public void DisconnectFromServer()
    {
        if (clientSocket != null)
        {
            clientSocket.Close();
        }
    }

    void Update()
    {
        
    }
    private void OnDestroy()
    {
        if (clientSocket != null)
        {
            clientSocket.Close();
        }
    }
}
