/*
 * Stress test that builds the typed number of AsynClient components, each on a new child object,
 * and connects each one. The list keeps every client across calls so that OnDestroy can disconnect
 * all of them. Thread-pool limits are posted to the chat panel's queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultipleAsynClientTest : MonoBehaviour {
    public int ClientsCount;
    public InputField Input_Field; //当前用户输入的客户端数量

    private List<AsynClient> Clients = new List<AsynClient>();//用来存放客户端的表

    /// <summary>
    /// 根据输入字符串获得客户端数量，批量创建客户端，并使用连接函数
    /// </summary>
    public void CreateClients() {
        // Throws on non-numeric text before any client is made.
        ClientsCount = int.Parse(Input_Field.text);//获得数量
        for (int i = 0; i < ClientsCount; i++) {
            GameObject obj = new GameObject("client");
            obj.transform.SetParent(transform);
            AsynClient client = obj.AddComponent<AsynClient>();
            Clients.Add(client);
            // A connect failure is only logged, so the rest of the batch is still created.
            try {
                client.AsynConnect();
            } catch (System.Exception e) {
                Debug.Log(i + "     " + e);
            }
        }
    }

    public void GetThreadMaxLimit() {
        int threadNum, CompletionNum;
        System.Threading.ThreadPool.GetMaxThreads(out threadNum, out CompletionNum);
        // Locks the queue that MessageManager.Update drains.
        lock (MessageManager.instance.MsgQueue) MessageManager.instance.MsgQueue.Enqueue("WorkThreads: " + threadNum + "  CompletionThreads:" + CompletionNum);
    }

    private void OnDestroy() {//销毁对象时执行
        for (int i = 0; i < Clients.Count; i++) {//销毁所有客户端
            try {
                Clients[i].DisconnectFromServer();
            } catch (System.Exception e) {
                Debug.Log(i + "     " + e);
            }
        }
    }
}
