extern alias server;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the program for a test: fresh engine and game statics, the server stand-in on a free
/// loopback port, the Title scene loaded as the host loads it, taps delivered as the host delivers
/// them, and everything Debug.Log printed kept in Log.
/// </summary>
public sealed class World : IDisposable
{
	public const float STEP = 1f / 30;
	public server::GameServer.Server server;
	static StringBuilder log = new StringBuilder();
	static TextWriter console = Console.Out;

	public World(bool withServer = true, int version = 103)
	{
		ResetStatics(typeof(Engine).Assembly);
		ResetStatics(typeof(UserData).Assembly);
		lock (log) log.Clear();
		Console.SetOut(TextWriter.Synchronized(new StringWriter(log)));
		server = new server::GameServer.Server(0, 0, version);
		if (withServer)
			server.Start();
		Net.IP_LOGIN = "127.0.0.1";
		Net.PORT_LOGIN = withServer ? server.Port : FreePort();
		UnityEngine.Object.Instantiate(Resources.Load("Title"));
	}

	public string Log { get { lock (log) return log.ToString(); } }

	public void Frames(int n = 1)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame(STEP);
			Thread.Sleep(1);
		}
	}

	/// <summary>Runs frames until the condition holds; false after maxFrames.</summary>
	public bool Until(Func<bool> cond, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (cond()) return true;
			Engine.Frame(STEP);
			Thread.Sleep(3);
		}
		return cond();
	}

	/// <summary>A line as the host takes it from stdin, delivered before the next frame.</summary>
	public void Tap(string line)
	{
		Engine.Frame(STEP, Program.Deliver(line));
	}

	/// <summary>Runs the start until the channel screen shows the server's channels.</summary>
	public void Login()
	{
		Assert.True(Until(() => UI_Login.instance == null && UI_Channel.instance != null
			&& UI_Channel.instance.isActive() && UI_Channel.instance.list.Count > 0), "no channel list\n" + Log);
	}

	/// <summary>Logs in, picks channel 0 as a tap on its row does, and runs until the lobby is open.</summary>
	public void EnterLobby()
	{
		Login();
		Tap("UI_Channel.list[0]");
		Assert.True(Until(() => UI_Lobby.instance != null && UI_Lobby.instance.isActive()), "no lobby\n" + Log);
	}

	public void Dispose()
	{
		if (UserData.instance != null && UserData.instance.net != null)
			UserData.instance.net.Shutdown("test end");
		server.Stop();
		Console.SetOut(console);
	}

	static int FreePort()
	{
		var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		l.Start();
		int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Static fields back to their defaults, then each type initializer run again.
	static void ResetStatics(Assembly asm)
	{
		foreach (Type ty in asm.GetTypes())
		{
			if (ty.ContainsGenericParameters) continue;
			foreach (FieldInfo f in ty.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsLiteral || f.IsInitOnly) continue;
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			if (ty.TypeInitializer == null) continue;
			var dm = new DynamicMethod("reset", null, Type.EmptyTypes, ty.Module, true);
			ILGenerator il = dm.GetILGenerator();
			il.Emit(OpCodes.Call, ty.TypeInitializer);
			il.Emit(OpCodes.Ret);
			dm.Invoke(null, null);
		}
	}
}
