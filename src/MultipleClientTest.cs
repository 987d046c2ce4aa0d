using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class MultipleClientTest : MonoBehaviour {
    public int ClientsCount;
    public InputField Input_Field;//当前用户输入的客户端数量

    private List<ChatRoomClient> Clients = new List<ChatRoomClient>();//用来存放客户端的表

    /// <summary>
    /// 根据输入字符串获得客户端数量，批量创建客户端，并使用连接函数
    /// </summary>
    public void CreateClients() {
        // Throws on non-integer text; zero or a negative count creates no clients.
        ClientsCount = Int32.Parse(Input_Field.text);//获得数量
        for (int i = 0; i < ClientsCount; i++) {
            GameObject obj = new GameObject("client");
            obj.transform.SetParent(transform);
            Clients.Add(obj.AddComponent<ChatRoomClient>());
        }
        // All clients are created first and connected in a second pass, so a failed connect never
        // stops creation of the rest; the pass takes the clients just added to the list.
        for (int i = Clients.Count - ClientsCount; i < Clients.Count; i++) {
            try {
                Clients[i].Connect();
            } catch (Exception e) {
                Debug.Log(i + "     " + e);
            }
        }
    }

    public void GetThreadMaxLimit() {
        int threadNum, CompletionNum;
        ThreadPool.GetMaxThreads(out threadNum, out CompletionNum);
        Debug.Log("WorkThreads: " + threadNum + "  CompletionThreads:" + CompletionNum);
    }

    private void OnDestroy() {//销毁对象时执行
        // Each disconnect is wrapped so one failure does not keep later clients connected.
        for (int i = 0; i < Clients.Count; i++) {//销毁所有客户端
            try {
                Clients[i].DisconnectFromServer();
            } catch (Exception e) {
                Debug.Log(i + "     " + e);
            }
        }
    }
}
