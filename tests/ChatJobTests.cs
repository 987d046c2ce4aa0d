/*
 * Drives the chat panel through the input device and checks what lands in the chat list, which
 * Lines reads from the Text of each child under MessageManager's MsgBox. A raw socket on port 7878
 * plays a second player: Received reads what the relay forwards to it, and it sends one hand-built
 * Message packet. Because replies come later, WaitForLine polls the list across frames instead of
 * checking it once. The later tests cover the load-test tools, the tutorial ChatRoomClient scene
 * against a short-lived local listener, and the 40-line cap.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The in-game chat panel and its load-test tool, through the Main scene after login, against the
/// servers' chat relay on 7878; a raw socket plays a second player.
/// </summary>
public class ChatJobTests
{
    const string Room = "Canvas/GameUI/ChatRoom/";

    static string[] Lines() { return MessageManager.instance.MsgBox.Cast<Transform>().Select(t => t.GetComponent<Text>().text).ToArray(); }

    /// <summary>Lets frames run while the socket threads work, until the chat list holds the line.</summary>
    // Packets sent back to back may arrive in one read, and so in one line: count them in the whole list.
    static int Count(string line) { return string.Join("\n", Lines()).Split(new[] { line }, StringSplitOptions.None).Length - 1; }

    /// <summary>
    /// Polls up to 250 times, each a 20 ms real sleep plus 0.05 s of game time, so about five real
    /// seconds at most; the failure message lists every line held.
    /// </summary>
    static void WaitForLine(string line, int count = 1)
    {
        for (int i = 0; i < 250 && Count(line) < count; i++) { Thread.Sleep(20); Device.Wait(0.05f); }
        Assert.True(Count(line) >= count, line + " not in: " + string.Join(" | ", Lines()));
    }

    /// <summary>
    /// Appends decoded reads until the expected text appears, so earlier relay output may come back
    /// with it; with ReceiveTimeout at 3000 ms, a silent peer makes Receive throw a SocketException
    /// rather than block the test.
    /// </summary>
    static string Received(Socket peer, string expected)
    {
        string got = "";
        var buffer = new byte[4096];
        peer.ReceiveTimeout = 3000;
        while (!got.Contains(expected)) got += Encoding.UTF8.GetString(buffer, 0, peer.Receive(buffer));
        return got;
    }

    static string Icon() { return GameObject.Find(Room + "State/Icon").GetComponent<Image>().sprite.name; }

    [Fact]
    public void ChatJoinsSendsToEveryPlayerSplitsLongLinesAndDisconnects()
    {
        string name = GameJobTests.LoggedIn();
        using (var peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            // The relay takes the peer on its own thread: frames run before the join is sent.
            peer.Connect("127.0.0.1", 7878);
            Device.Wait(5);
            Device.Click(Room + "Connect");
            Assert.Equal("Connect", Icon());
            WaitForLine(name + " joined our game.");
            Received(peer, name + " joined our game.");

            Device.Type(Room + "Message", "hello");
            Device.Click(Room + "Send");
            // The field is empty right after the click, before any wait for the echoed line.
            Assert.Equal("", GameObject.Find(Room + "Message").GetComponent<InputField>().text);
            WaitForLine(name + ": hello");
            Received(peer, name + ": hello");

            byte[] bob = Encoding.UTF8.GetBytes("bob"), hi = Encoding.UTF8.GetBytes("hi");
            // Layout: a 2-byte type at 0, a 2-byte name length at 2, the name from 4 and the text
            // from 22, which leaves 18 bytes for the name; with "hi" the packet is 24 bytes.
            // BitConverter writes in the machine's byte order.
            byte[] packet = new byte[22 + hi.Length];
            BitConverter.GetBytes((short)NetBagType.Message).CopyTo(packet, 0);
            BitConverter.GetBytes((short)bob.Length).CopyTo(packet, 2);
            bob.CopyTo(packet, 4);
            hi.CopyTo(packet, 22);
            peer.Send(packet);
            WaitForLine("bob: hi");

            // msgLength 60: the 60th character starts the next piece.
            string longLine = name + ": " + new string('x', 70);
            Device.Type(Room + "Message", new string('x', 70));
            Device.Click(Room + "Send");
            WaitForLine(longLine.Substring(59));
            Assert.Contains(longLine.Substring(0, 59), Lines());
        }

        // Swap toggles the panel: the first press plays the closing clip, the second the opening
        // one.
        Animation anim = GameObject.Find("Canvas/GameUI/ChatRoom").GetComponent<Animation>();
        Device.Click(Room + "Swap");
        Assert.Equal("ChatRoomAnimClose", anim.Playing);
        Assert.Equal("Connect", Icon()); // the connection button is back once the panel is closed
        Device.Click(Room + "Swap");
        Assert.Equal("ChatRoomAnim", anim.Playing);

        Device.Click(Room + "Disconnect");
        Assert.Equal("Disconnect", Icon());
        Device.Type(Room + "Message", "anyone?");
        Device.Click(Room + "Send");
        WaitForLine("Send failed,please check your connection");
        var closed = new TcpListener(System.Net.IPAddress.Loopback, 0); // nothing listens there once stopped
        closed.Start();
        // A listener bound to port 0 gets a free port from the system; stopping it at once leaves
        // that port closed, so the next Connect is refused.
        AsynClient.instance.port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Device.Click(Room + "Connect");
        WaitForLine("Connection refused");
        Device.Click(Room + "Close");
        Assert.Equal("Disconnect", Icon());
        // The stub's anchoredPosition reads this back from the panel's local position.
        Assert.Equal(new Vector2(850, -150), anim.GetComponent<RectTransform>().anchoredPosition);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void LoadTestClientsAnnounceThemselvesAndThreadLimitsShow()
    {
        string name = GameJobTests.LoggedIn();
        Device.Wait(5);
        // Set before Create so the load-test clients announce their join in Chinese; with Count 2,
        // two such lines are awaited.
        ChangeLanguage.isOnClickBtn_Chinese = true;
        Device.Type(Room + "MultipleAsynClientTest/Count", "2");
        Device.Click(Room + "MultipleAsynClientTest/Create");
        WaitForLine(name + " 加入了游戏", 2);
        Device.Click(Room + "MultipleAsynClientTest/Threads");
        Device.Wait(0.1f);
        Assert.Contains(Lines(), l => l.StartsWith("WorkThreads: "));
        UnityEngine.Object.Destroy(GameObject.Find(Room + "MultipleAsynClientTest"));
        Device.Wait(0.1f);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void TutorialClientStopsReadingWhenTheServerClosesAndLoadToolConnectsEachNewClient()
    {
        Server.Start();
        TestScene.Reset();
        Assert.True(Game.Scene.Load("ChatClient"));
        ChatRoomClient client = GameObject.Find("Canvas/ChatRoomClient").GetComponent<ChatRoomClient>();
        var server = new TcpListener(System.Net.IPAddress.Loopback, 0);
        server.Start();
        // The client is pointed at a local listener that accepts one connection and closes it at
        // once, so the client's reader sees the server end it.
        client.port = ((System.Net.IPEndPoint)server.LocalEndpoint).Port;
        Device.Click("Canvas/ChatRoomClient/Connect");
        server.AcceptSocket().Close();
        server.Stop();
        // Reflection reads the private RecvMsg thread; Join(3000) is true only if that thread ends
        // within three seconds.
        var reader = (Thread)typeof(ChatRoomClient).GetField("RecvMsg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
        Assert.True(reader.Join(3000), "the receive thread goes on reading a closed connection");

        for (int i = 0; i < 2; i++)
        {
            Device.Type("Canvas/MultipleClientTest/Count", "1");
            Device.Click("Canvas/MultipleClientTest/Create");
        }
        UnityEngine.Object.Destroy(GameObject.Find("Canvas/MultipleClientTest")); // disconnects every client it made
        Device.Wait(0.1f);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void TheChatListKeepsItsLastFortyLines()
    {
        GameJobTests.LoggedIn();
        Device.Wait(5);
        for (int i = 0; i < 50; i++) MessageManager.instance.MsgQueue.Enqueue("line " + i);
        Device.Wait(3);
        string[] lines = Lines();
        Assert.Equal(40, lines.Length);
        Assert.Equal("line 10", lines[0]);
        Assert.Equal("line 49", lines[39]);
    }
}
