using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using UnityEngine;

public class ClientSocket : MonoBehaviour
{
    public static ClientSocket _instance;

    //client socket
    private static Socket clientSocket;

    //server ip address and port
    public string ipAddress = "127.0.0.1";
    public int port = 4455;

    //receive buff
    private byte[] data = new byte[1024 * 10];

    //receive message
    private string message = string.Empty;

    /// <summary>
    /// Static queues shared with other scripts. receiveMessageList is also filled from the receive
    /// thread.
    /// </summary>
    public static List<string> sendMessageList = new List<string>();
    public static List<string> receiveMessageList = new List<string>();

    //is this end of round to send
    private bool canExchangeMessage = true;

    //create a new thread to receive message
    private Thread receiveThread;

    /// <summary>
    /// Seconds between reconnect attempts while the socket is not connected.
    /// </summary>
    private float connectTimer = 3;
    private float timer;
    public int post;

    // Use this for initialization
    private void Start()
    {
        _instance = this;
        ConnectToServer();
    }

    private void Update()
    {
        // At most one message is handled per window, and a received one goes before a send. Either
        // one closes the window until timer passes 0.05 s, which at 60 fps is about one message
        // every four frames.
        // The receive thread adds to receiveMessageList: both sides lock it.
        lock (receiveMessageList)
        {
            if (receiveMessageList.Count != 0 && canExchangeMessage)
            {
                canExchangeMessage = false;
                ProcessMessage(receiveMessageList[0]);
                receiveMessageList.Remove(receiveMessageList[0]);
            }
        }

        if (sendMessageList.Count != 0 && canExchangeMessage)
        {
            canExchangeMessage = false;
            SendMessage(sendMessageList[0]);
            sendMessageList.Remove(sendMessageList[0]);
        }

        if (!canExchangeMessage)
        {
            timer += Time.deltaTime;
            if (timer > 0.05f)
            {
                canExchangeMessage = true;
                timer = 0;
            }
        }

        // Every 3 s while not connected, a new socket and a new receive thread are created.
        if (!clientSocket.Connected)
        {
            connectTimer -= Time.deltaTime;
            if (connectTimer <= 0)
            {
                connectTimer = 3;
                ConnectToServer();
            }
        }
    }

    public void ConnectToServer()
    {
        if (clientSocket != null)
        {
            clientSocket.Close();
        }
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        clientSocket.Connect(ipAddress, port);
        receiveThread = new Thread(ReceiveMessage);
        receiveThread.Start();
    }

    private new void SendMessage(string message)
    {
        clientSocket.Send(Encoding.UTF8.GetBytes(message));
    }

    /// <summary>
    /// Runs on its own thread and stops once the socket reports disconnected. Each Receive result
    /// is queued as one message, at most 10 KB. A longer reply spans several entries, and TCP may
    /// also merge or split messages.
    /// </summary>
    private void ReceiveMessage()
    {
        while (true)
        {
            if (!clientSocket.Connected)
            {
                break;
            }
            int length;
            try
            {
                length = clientSocket.Receive(data);
            }
            catch (SocketException)
            {
                // A reset or broken connection ends the loop too: the socket no longer reports
                // connected, so Update reconnects and closes it then.
                break;
            }
            if (length == 0)
            {
                // The server closed the connection: closed here too, so Update reconnects.
                clientSocket.Close();
                break;
            }
            message = Encoding.UTF8.GetString(data, 0, length);
            lock (receiveMessageList) receiveMessageList.Add(message);
        }
    }

    /// <summary>
    /// Messages take the form "code|payload". Codes 2, 4, 7 and unknown codes are ignored. For
    /// codes 0, 1, 6 and 10, a message without '|' has no parts[1] and throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void ProcessMessage(string message)
    {
        string[] parts = message.Split('|');
        switch (parts[0])
        {
            case "0":
                LoginManage._instance.Register(parts[1]);
                break;
            case "1":
                LoginManage._instance.Login(parts[1]);
                break;
            case "2":
                break;
            case "4":
                break;
            case "6":
                MatchPlayerManage._instance.iniMatchPlayerItemInMatchList(parts[1]);
                break;
            case "7":
                break;
            case "10"://战斗记录
                MatchPlayerManage._instance.iniBattlesLogItemInBattlesList(parts[1]);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Convert.ToSingle parses with the current culture and throws FormatException on text it
    /// cannot parse.
    /// </summary>
    public Vector3 StringToVector3(string x, string y, string z)
    {
        return new Vector3(System.Convert.ToSingle(x), System.Convert.ToSingle(y), System.Convert.ToSingle(z));
    }

    public Quaternion StringToQuaternion(string w, string x, string y, string z)
    {
        return new Quaternion(System.Convert.ToSingle(w), System.Convert.ToSingle(x), System.Convert.ToSingle(y), System.Convert.ToSingle(z));
    }

    /// <summary>
    /// Shuts down both directions of a connected socket before closing. Runs only if a socket was
    /// ever created.
    /// </summary>
    private void OnDestroy()
    {
        if (clientSocket != null)
        {
            if (clientSocket.Connected) clientSocket.Shutdown(SocketShutdown.Both);
            clientSocket.Close();
        }
    }
}
