/*
 * A standalone chat client on blocking sockets. Connect waits for the server, then a background
 * thread reads whatever arrives and queues it as text. Update, on the main thread, takes one
 * queued string per frame under the same lock and adds it to the message list, so the socket
 * thread never touches the UI. SendMsg writes the input text straight to the socket with the
 * sender's local end point in front.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class ChatRoomClient : MonoBehaviour
{
    public InputField Input_Field;
    public Transform MsgBox;
    public GameObject TextPrefab;

    public int port = 7878;
    public string IP = "127.0.0.1";
    private IPAddress IP_address;
    private Socket clientSocket;
    private Thread RecvMsg;

    private Queue<string> MsgQueue = new Queue<string>();

    private void Awake()
    {
        // Found by scene search and resource name, replacing anything set in the Inspector.
        Input_Field = GameObject.FindObjectOfType<InputField>();
        MsgBox = GameObject.Find("Content").transform;
        TextPrefab = Resources.Load<GameObject>("MsgText");
    }



    public void Connect()
    {
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            IPAddress.TryParse(IP, out IP_address);
            clientSocket.Connect(new IPEndPoint(IP_address, port));
            RecvMsg = new Thread((obj) =>
            {
                // Stops once the socket reports it is disconnected or the server closes it (a
                // zero-byte read); Receive blocks until data arrives or the socket closes.
                while (clientSocket.Connected)
                {
                    Socket socket = obj as Socket;
                    byte[] msg = new byte[1024 * 1024];
                    // Blocks until bytes arrive; one call may return part of a server send or
                    // several joined, and each result is queued as one string.
                    int lenth = socket.Receive(msg);
                    if (lenth > 0)
                    {
                        string receivestr = Encoding.UTF8.GetString(msg, 0, lenth);
                        lock (MsgQueue) MsgQueue.Enqueue(receivestr);
                    }
                    else
                    {
                        break;
                    }
                }
            });
            RecvMsg.Start(clientSocket);
        }
        catch (System.Exception e)
        {
            lock (MsgQueue) MsgQueue.Enqueue(e.Message);
        }

    }

    private void SendMsg(string msg)
    {
        try
        {
            // Before a connection there is no socket or local end point: a failed send too.
            msg = "[From " + clientSocket.LocalEndPoint.ToString() + "]: " + msg;
            byte[] content = Encoding.UTF8.GetBytes(msg);
            clientSocket.Send(content);
        }
        catch (System.Exception e)
        {

            lock (MsgQueue) MsgQueue.Enqueue("发送失败 " + e.Message);
        }

    }

    public void OnClickSendBtn()
    {
        SendMsg(Input_Field.text);
    }

    public void DisconnectFromServer()
    {
        clientSocket.Close();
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
        // Destroy takes effect after the frame, so with 11 entries the oldest is removed and a new
        // one added, settling back at 11. Update adds at most one per frame, so the list stays at
        // 11.
        if (MsgBox.childCount > 10)
        {
            Destroy(MsgBox.GetChild(0).gameObject);
        }
        GameObject obj = Instantiate(TextPrefab, MsgBox);
        obj.GetComponent<Text>().text = msg;
    }
    private void OnDestroy()
    {
        if (clientSocket != null)
        {
            clientSocket.Close();
        }
    }

}
