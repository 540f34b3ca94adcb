using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program as a player would: a scene, then console lines; what is printed is kept.
static class Play
{
	public static StringWriter Output;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void AllOffline() => Offline();

	public static void Start(string scene, string lines = "")
	{
		Output = new StringWriter();
		Engine.output = Output;
		Program.Start(scene);
		Run(lines);
	}

	public static void Run(string lines)
	{
		foreach (string line in lines.Split('\n')) Program.Command(line);
	}

	public static GameObject Find(string name) => GameObject.Find(name);
	public static T Get<T>(string name) where T : Component => (T)Find(name).GetComponent(typeof(T));
	public static int Count(string line) => Output.ToString().Split('\n').Count(l => l.TrimEnd() == line);
	public static string Text(string name) => Get<TextMesh>(name).text;

	public static Transform[] Children(string name) => Find(name).transform.Cast<Transform>().ToArray();

	public static GameObject[] All(string name) =>
		UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(o => o.name == name).ToArray();

	public static string Chest(GameObject body) => body.transform.Find("HauptmannContainer/hauptmann115/Chest").renderer.material.mainTexture?.name;

	public static void Turned(string name, float x, float y) =>
		Assert.InRange(Quaternion.Angle(Find(name).transform.rotation, Quaternion.Euler(x, y, 0)), 0, 0.1f);

	// Runs where decimals are written with a comma, as on many players' systems.
	public static void WithDecimalComma(Action run)
	{
		var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try { run(); } finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
	}

	// The game's URLs reach nothing outside: the proxy is a loopback port where nothing listens.
	public static void Offline()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}
}

// The game's server stand-in on a free loopback port, with the game's URLs pointed at it.
public class Server : IDisposable
{
	readonly WebApplication app = FragServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--News=hello" });
	readonly HttpClient direct = new HttpClient(new HttpClientHandler { UseProxy = false });

	public Server()
	{
		app.StartAsync().GetAwaiter().GetResult();
		HttpClient.DefaultProxy = new WebProxy(app.Urls.First());
	}

	public string Get(string query) => direct.GetStringAsync(app.Urls.First() + "/load.php?" + query).GetAwaiter().GetResult();

	// Bodies with the next ids, uniform 1 for odd ids; the views skip ids of one digit.
	public void Store(int count)
	{
		for (int i = 0; i < count; i++) Get("action=set&virtualx=1&virtualy=2&uniform=" + (Bodies() + 1) % 2);
	}

	public int Bodies() => int.Parse(Get("action=get&actionSub=lastId"));

	public void Dispose()
	{
		app.StopAsync().GetAwaiter().GetResult();
		Play.Offline();
	}
}
