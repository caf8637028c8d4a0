/*
 * Plays the game headlessly through the console's own commands: each test rebuilds the scene on a
 * cleared Player, calls Player.Frame directly without the console loop's sleeps, and checks sprite
 * colours, positions, the GUI lines that Look reports, console output and files. Tests run one at
 * a time because Player, the game's static handlers, PlayerPrefs.json and the port are shared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using BigGustave;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the scene that Game/ builds and the stand-in engine's frames.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Field initializers run before the static constructor body, so the port is known when
	/// WWW_SERVER is set.
	/// </summary>
	static readonly int port = FreePort();

	static GameTests()
	{
		// The stand-in engine sends the shop's requests to the replacement server on this port.
		Environment.SetEnvironmentVariable("WWW_SERVER", $"127.0.0.1:{port}");
	}

	static int FreePort()
	{
		// Port 0 lets the OS pick any free port; stopping the listener at once frees it for the
		// server process.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int free = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return free;
	}

	static void Start()
	{
		// Clearing the Player destroys the earlier scene, but these static handlers outlive it, so
		// they are reset before the rebuild; the 60 frames then run every Start and a second of
		// Updates.
		Player.Clear();
		MouseDown.HandlerPartSelected = null;
		MainGUI.HandlerColorSelected = null;
		MouseDownLogo.HandlerLogoSelected = null;
		Scene.Build();
		Frames(60);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Player.Frame();
		}
	}

	static void Do(string command)
	{
		Player.Do(command);
		Frames(60);
	}

	static GameObject Find(string name) => Player.Objects.First(o => o.name == name);

	static Color ColourOf(string name) => Find(name).GetComponent<SpriteRenderer>().color;

	static GameObject[] Slots() => Find("Game").GetComponent<ChangeLogo>().logosObjects;

	[Fact]
	public void TappedPartTakesTheSwatchColour()
	{
		Start();
		// GUI clicks are screen pixels from the top-left; the swatch at (0, 460) is red, and
		// TopButton is the part selected at start.
		Do("click 0 460");
		Assert.Equal(new Color(1, 0, 0), ColourOf("TopButton"));
		Do("tap Visor");
		Do("click 50 460");
		Assert.Equal(new Color(0, 1, 0), ColourOf("Visor"));
	}

	[Theory]
	[InlineData("Crown", -1)]
	[InlineData("Visor", 1)]
	public void BlinkFadesOneWayIgnoresTapsAndRestoresTheColour(string part, int direction)
	{
		Start();
		Color before = ColourOf(part);
		// The second tap, six frames into the blink, must be ignored; the blue channel moves down
		// from 1 for the white Crown and up from 0.4 for the Visor.
		Player.Do("tap " + part);
		Frames(6);
		Player.Do("tap " + part);
		Frames(1);
		Assert.Equal(direction, Math.Sign(ColourOf(part).b - before.b));
		Frames(60);
		Assert.Equal(before, ColourOf(part));
	}

	[Fact]
	public void TappedLogoGlidesToItsSlotIgnoringTapsAndIsColoured()
	{
		Start();
		Assert.Single(Slots(), s => s.activeSelf);
		Player.Do("tap Heart");
		Frames(2);
		Player.Do("tap Star");
		Frames(60);
		// Star, tapped two frames into Heart's glide, changes nothing; the menu button plus the
		// slot make two objects named Heart.
		Assert.Equal(new[] { "Heart" }, Slots().Where(s => s.activeSelf).Select(s => s.name));
		Assert.Equal(2, Player.Objects.Count(o => o.name == "Heart"));
		Do("click 90 460");
		Assert.Equal(new Color(0, 0, 1), ColourOf("Heart"));
	}

	[Fact]
	public void LogoMenuSitsAtTheUpperRightCornerBelowTheAd()
	{
		Start();
		// ScreenToWorldPoint counts y from the bottom: (800, 440) is the right edge 40 pixels
		// below the top, x 8.33 and y 4.17 for this camera.
		Vector3 corner = Camera.main.ScreenToWorldPoint(new Vector3(800, 440, 0));
		Assert.Equal(new Vector3(corner.x, corner.y, 1), Find("LogoMenu").transform.position);
	}

	[Fact]
	public void InterstitialAdShowsAtStartAndIsRemovedWhenClosed()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Start();
		GoogleMobileAdsInterstitional.Instance.RequestAdd(false);
		Frames(1);
		Console.SetOut(console);
		// Each ad line ends in ", gender G": first the start's ad for Male, then the one
		// RequestAdd(false) asks for, Female.
		Assert.Equal(new[] { "gender Male", "gender Female" }, output.ToString().Split('\n').Where(l => l.Contains("shown")).Select(l => l.Split(", ")[1].Trim()));
		Assert.Null(Find("Ad").GetComponent<ShowAddMonobeh>());
		Assert.All(Player.Objects.Where(o => o.name == "RenleDorInterstitionalSingletone"), o => Assert.Null(o.GetComponent<GoogleMobileAdsInterstitional>()));
	}

	[Fact]
	public void EscapeQuits()
	{
		Start();
		Assert.False(Player.Quit);
		Do("key Escape");
		Assert.True(Player.Quit);
	}

	static void WaitFor(string text)
	{
		for (int i = 0; i < 500 && !Player.Look().Contains(text); i++)
		{
			Player.Frame();
			Thread.Sleep(20);
		}
		Assert.Contains(text, Player.Look());
	}

	static bool Listening()
	{
		try
		{
			new TcpClient("127.0.0.1", port).Dispose();
			return true;
		}
		catch (SocketException)
		{
			return false;
		}
	}

	[Fact]
	public void OrderIsSentWithTheScreenAndCountedAcrossRestarts()
	{
		// Deleting the prefs file restarts the order count at #1.
		File.Delete("PlayerPrefs.json");
		string outbox = Directory.CreateTempSubdirectory().FullName;
		// The server speaks https only, with a certificate for the shop's host that is trusted while the test runs.
		using RSA key = RSA.Create(2048);
		CertificateRequest request = new CertificateRequest("CN=orders.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		using X509Certificate2 certificate = X509CertificateLoader.LoadCertificate(request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)).RawData);
		File.WriteAllText(Path.Combine(outbox, "orders.crt"), certificate.ExportCertificatePem());
		File.WriteAllText(Path.Combine(outbox, "orders.key"), key.ExportPkcs8PrivateKeyPem());
		using X509Store trusted = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
		trusted.Open(OpenFlags.ReadWrite);
		trusted.Add(certificate);
		using Process server = Process.Start("dotnet", $"{Path.Combine(AppContext.BaseDirectory, "OrderServer.dll")} --urls https://127.0.0.1:{port} --Kestrel:Certificates:Default:Path={outbox}/orders.crt --Kestrel:Certificates:Default:KeyPath={outbox}/orders.key {outbox}");
		try
		{
			for (int i = 0; i < 300 && !Listening(); i++)
			{
				Thread.Sleep(100);
			}
			Start();
			Do("click 10 380");
			Do("type Ann Lee");
			Do("click 10 240");
			Assert.Contains("please enter your E-mail address", Player.Look());
			Do("click 10 170");
			Do("type Ann Lee ann@example.com");
			Do("click 10 240");
			WaitFor("Your order is accepted");
			Assert.Equal("С ТЕЛЕФОНА:      #1    Ann Lee ann@example.com", File.ReadAllText(Path.Combine(outbox, "order-1.txt")));
			Png png = Png.Open(File.ReadAllBytes(Path.Combine(outbox, "order-1.png")));
			Assert.Equal((800, 480), (png.Width, png.Height));
			Do("click 10 170");
			Assert.Contains("ЗАКАЗАТЬ \\nORDER", Player.Look());

			// A new start on the same prefs file: the number goes on to #2 and the earlier text is
			// sent without retyping.
			Start();
			Do("click 10 380");
			Do("click 10 240");
			WaitFor("Your order is accepted");
			Assert.Equal("С ТЕЛЕФОНА:      #2    Ann Lee ann@example.com", File.ReadAllText(Path.Combine(outbox, "order-2.txt")));

			// An order cancelled before its answer came: the answer doesn't count for the next order, which
			// captures the screen anew.
			Do("click 10 170");
			Do("click 10 380");
			Player.Do("click 10 240");
			Frames(1);
			Player.Do("click 10 170");
			Frames(1);
			// The cancelled order still reaches the server as order 3; waiting half a second more
			// lets its answer arrive before the next order.
			for (int i = 0; i < 500 && !File.Exists(Path.Combine(outbox, "order-3.txt")); i++)
			{
				Thread.Sleep(20);
			}
			Thread.Sleep(500);
			Do("click 10 380");
			Player.Do("click 10 240");
			Frames(2);
			Assert.Contains("Wait please", Player.Look());
			WaitFor("Your order is accepted");
			// ReadPixels fills the screen with one grey, so every 800x480 capture encodes to the
			// same bytes.
			Assert.Equal(File.ReadAllBytes(Path.Combine(outbox, "order-1.png")), File.ReadAllBytes(Path.Combine(outbox, "order-4.png")));
		}
		finally
		{
			// Runs even when an assertion fails, so the certificate never stays trusted.
			server.Kill();
			trusted.Remove(certificate);
		}
	}

	[Fact]
	public void FailedSendKeepsWaitingUntilCancel()
	{
		File.Delete("PlayerPrefs.json");
		Start();
		Do("click 10 380");
		Do("type ann@example.com");
		// This test starts no server, so the post fails and the game keeps showing Wait please
		// until cancelled; Look writes the button's line break as \n.
		Do("click 10 240");
		Thread.Sleep(500);
		Frames(1);
		Assert.Contains("Wait please", Player.Look());
		Do("click 10 170");
		Assert.Contains("ЗАКАЗАТЬ \\nORDER", Player.Look());
	}
}
