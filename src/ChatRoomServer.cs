/*
 * A chat server on blocking sockets. Start binds and listens, then an accept thread takes each new
 * client, records it under its remote end point and gives it its own receive thread. Each receive
 * thread queues what it reads and relays it to every recorded client, the sender included, so
 * clients see their own messages come back. Update shows one queued string per frame. MsgQueue and
 * Dic_Client are each locked because several threads use them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class ChatRoomServer : MonoBehaviour
{
    public Transform MsgBox;
    public GameObject TextPrefab;

    public int port = 7878;
    public string IP = "127.0.0.1";
    private IPAddress IP_address;
    private Socket serverSocket;
    private Thread Connect;
    /// <summary>
    /// Reassigned for each accepted client, so it holds the thread of the latest one.
    /// </summary>
    private Thread RecvMsg;

    private Queue<string> MsgQueue = new Queue<string>();
    private Dictionary<string, Socket> Dic_Client = new Dictionary<string, Socket>();
    void Start()
    {
        serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        try
        {
            IPAddress.TryParse(IP, out IP_address);
            serverSocket.Bind(new IPEndPoint(IP_address, port));
            // Up to 10 connections may wait in the backlog for the accept thread.
            serverSocket.Listen(10);
            lock (MsgQueue) MsgQueue.Enqueue("服务器开启成功，地址为： " + IP + " 端口： " + port);
        }
        catch (System.Exception e)
        {

            lock (MsgQueue) MsgQueue.Enqueue(e.Message);
        }

        Connect = new Thread((object obj) =>
        {
            while (true)
            {

                Socket clientsocket = (obj as Socket).Accept();
                string address = clientsocket.RemoteEndPoint.ToString();

                lock (Dic_Client) Dic_Client.Add(address, clientsocket);
                lock (MsgQueue) MsgQueue.Enqueue("有新用户连接，地址为： " + address);
                RecvMsg = new Thread(ReceiveFrom);
                RecvMsg.Start(clientsocket);
            }
        });
        Connect.Start(serverSocket);
    }

    /// <summary>
    /// One thread per accepted client: what it sends is shown and relayed to every client.
    /// </summary>
    private void ReceiveFrom(object obj)
    {
        while (true)
        {
            Socket socket = obj as Socket;
            byte[] msg = new byte[1024 * 1024];
            int lenth = socket.Receive(msg);
            if (lenth > 0)
            {
                string receivestr = Encoding.UTF8.GetString(msg, 0, lenth);
                lock (MsgQueue) MsgQueue.Enqueue(receivestr);
                BroadCastMsg(receivestr);
            }
            else
            {
                break;
            }
        }
    }

    private void BroadCastMsg(string msg)
    {
        // The accept thread adds clients while a receive thread relays to them.
        lock (Dic_Client)
        {
            if (Dic_Client.Count > 0)
            {
                foreach (KeyValuePair<string, Socket> kv in Dic_Client)
                {
                    // Encoded again for every client; a failed send is queued as a report and the
                    // loop moves on to the remaining clients.
                    byte[] content = Encoding.UTF8.GetBytes(msg);
                    try
                    {
                        kv.Value.Send(content);
                    }
                    catch (System.Exception e)
                    {

                        lock (MsgQueue) MsgQueue.Enqueue("发送给 " + kv.Key + " 失败 " + e.Message);
                    }
                }
            }
        }
    }

    void Update()
    {
        lock (MsgQueue)
        {
            if (MsgQueue.Count > 0)
            {

                ShowMsg(MsgQueue.Dequeue());
            }
        }
    }

    private void ShowMsg(string msg)
    {

        // Unlike the client's list, entries here are never removed.
        GameObject obj = Instantiate(TextPrefab, MsgBox);
        obj.GetComponent<Text>().text = msg;

    }

    private void OnDestroy()
    {

        if (serverSocket.Connected)
        {
            serverSocket.Disconnect(false);
        }
        serverSocket.Close();
        Connect.Abort();
        RecvMsg.Abort();
    }

}
