extern alias server;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>Net's framing and layouts against a bare loopback peer.</summary>
public class J43_NetTests : IDisposable
{
	readonly World w = new World(false);
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly Net net;
	readonly Socket peer;

	/// <summary>
	/// The listener binds port 0, so the OS picks a free port. It must be started before Connect,
	/// and AcceptSocket blocks until Net's connection arrives.
	/// </summary>
	public J43_NetTests()
	{
		listener.Start();
		net = new GameObject("net").AddComponent<Net>();
		Assert.True(net.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
		peer = listener.AcceptSocket();
	}

	public void Dispose()
	{
		net.Shutdown("end");
		peer.Close();
		listener.Stop();
		w.Dispose();
	}

	/// <summary>
	/// Builds a six-byte header with the whole length at bytes 2-3 and the type at 4-5, then the
	/// payload. For a four-byte payload the length is 10. The result is encrypted into a wire
	/// frame.
	/// </summary>
	static byte[] Frame(int type, byte[] payload)
	{
		byte[] packet = new byte[6 + payload.Length];
		Net.writeShort(packet, 2, packet.Length);
		Net.writeShort(packet, 4, type);
		payload.CopyTo(packet, 6);
		byte[] frame;
		MPNetwork.Encrypt(packet, packet.Length, out frame);
		return frame;
	}

	/// <summary>
	/// Keeps appending receives until Decrypt returns 0, meaning a whole frame has decoded. The
	/// five-second timeout makes a missing packet throw rather than hang.
	/// </summary>
	byte[] ReadPacket()
	{
		byte[] buf = new byte[4096];
		int cnt = 0;
		peer.ReceiveTimeout = 5000;
		while (true)
		{
			cnt += peer.Receive(buf, cnt, buf.Length - cnt, SocketFlags.None);
			byte[] packet;
			int used;
			if (MPNetwork.Decrypt(buf, cnt, out packet, out used) == 0)
				return packet;
		}
	}

	// The socket Net holds is released once its handle is closed.
	public static bool Released(Net net)
	{
		Socket s = (Socket)typeof(Net).GetField("sock", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(net);
		// Polls for about two seconds (400 × 5 ms) for the handle to close.
		for (int i = 0; i < 400 && !s.SafeHandle.IsClosed; i++) Thread.Sleep(5);
		return s.SafeHandle.IsClosed;
	}

	bool Queued(int n)
	{
		// Waits about one second (200 × 5 ms); the exact count means an extra packet also fails.
		for (int i = 0; i < 200 && net.rcv_list.Count < n; i++) Thread.Sleep(5);
		return net.rcv_list.Count == n;
	}

	[Fact]
	public void TwoFramesInOneReadAreBothQueued()
	{
		byte[] a = Frame(4, new byte[] { 65, 0 });
		byte[] b = Frame(16, BitConverter.GetBytes(103));
		peer.Send(a.Concat(b).ToArray());
		Assert.True(Queued(2));
		// Each get_ReceiveFlag takes the next queued packet in arrival order. Once the queue is
		// empty it gives M_SOCKET_NOT_RECEIVE.
		Assert.Equal(4, net.get_ReceiveFlag());
		Assert.Equal("A", Net.readString(net.get_ReceiveData(), 0, 2));
		Assert.Equal(16, net.get_ReceiveFlag());
		Assert.Equal(103, Net.readInt(net.get_ReceiveData(), 0));
		Assert.Equal(Net.M_SOCKET_NOT_RECEIVE, net.get_ReceiveFlag());
	}

	[Fact]
	public void AFrameSplitOverTwoReadsIsQueuedOnce()
	{
		byte[] a = Frame(16, BitConverter.GetBytes(7));
		// Five bytes are less than a whole frame, so nothing may be queued yet.
		peer.Send(a.Take(5).ToArray());
		Thread.Sleep(100);
		Assert.Empty(net.rcv_list);
		peer.Send(a.Skip(5).ToArray());
		Assert.True(Queued(1));
		Assert.Equal(16, net.get_ReceiveFlag());
	}

	[Fact]
	public void ACorruptFrameIsDropped()
	{
		byte[] bad = Frame(16, BitConverter.GetBytes(7));
		bad[6] ^= 0x55;			// the packet's own length no longer fits the frame
		peer.Send(bad);
		for (int i = 0; i < 400 && !w.Log.Contains("MPNETWORK ERR"); i++) Thread.Sleep(5);
		Assert.Contains("MPNETWORK ERR", w.Log);
		Assert.Empty(net.rcv_list);
		// A good frame after the dropped one shows decoding goes on.
		peer.Send(Frame(4, new byte[] { 66, 0 }));
		Assert.True(Queued(1));
		Assert.Equal(4, net.get_ReceiveFlag());
	}

	[Fact]
	public void AHeartbeatGoesOutAfterThirtyIdleSeconds()
	{
		// 29.5 idle seconds stay under the limit, so the first packet read is the version.
		Engine.Frame(29f);
		Engine.Frame(0.5f);
		net.send_Version();						// a send restarts the idle time
		Assert.Equal(Net.PK_VERSION, Net.readShort(ReadPacket(), 4));
		Engine.Frame(29f);
		// After 30.5 s the heartbeat goes out, and its length of 6 is the header alone.
		Engine.Frame(1.5f);
		byte[] hb = ReadPacket();
		Assert.Equal(Net.PK_HEAATBEAT, Net.readShort(hb, 4));
		Assert.Equal(6, Net.readShort(hb, 2));
	}

	[Fact]
	public void LoginLayoutsAreReadBackByTheServer()
	{
		var server = new server::GameServer.Server();
		server.Start();
		try
		{
			Net net = new GameObject("client").AddComponent<Net>();
			Assert.True(net.Connect("127.0.0.1", server.Port));
			net.send_Account();
			Assert.NotNull(server.WaitLog("ACCOUNT " + Constant.get_UDID() + " 1 user1 created"));
			net.send_Login();
			Assert.NotNull(server.WaitLog("LOGIN " + Constant.get_UDID() + " 1"));
			net.send_Certify(5, "tester", "1234");
			Assert.NotNull(server.WaitLog("CERTIFY tester ok"));
			net.send_Version();
			Assert.NotNull(server.WaitLog("VERSION 103 103"));
		}
		finally { server.Stop(); }
	}
}
