using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Servers;
using TELVILIO;
using ZalraRio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The stand-in servers (stubs/Servers) on a free loopback port, serving a folder. The library
	/// takes its service URLs from Blather (127.0.0.1:8731) and sets them on each proxy itself, so
	/// no setting it reads can name another port: requests to that address are sent to this
	/// stand-in's port through System.Net's own per-prefix request creators, and pass through
	/// unchanged when no stand-in runs.
	/// </summary>
	sealed class StandIn : IDisposable
	{
		class ToStandIn : IWebRequestCreate
		{
			public WebRequest Create(Uri uri)
			{
				if (sPort == 0)
					return WebRequest.CreateDefault(uri);
				UriBuilder moved = new UriBuilder(uri);
				moved.Port = sPort;
				return WebRequest.CreateDefault(moved.Uri);
			}
		}

		static int sPort;

		static StandIn()
		{
			WebRequest.RegisterPrefix(new Uri(ServerURL.GetKeyServerURL()).GetLeftPart(UriPartial.Authority) + "/", new ToStandIn());
		}

		internal readonly StandInServer Server;

		public StandIn(string folder)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Server = new StandInServer(port, folder);
			Server.Start();
			sPort = port;
		}

		public void Dispose()
		{
			sPort = 0;
			Server.Stop();
		}
	}

	/// <summary>
	/// The library's calls to its servers, answered by the stand-in.
	/// </summary>
	[Collection("Licence client")]
	public class ServerTests : LicenceClientState, IDisposable
	{
		readonly StandIn mServers;
		readonly UserEmailAlias mAuthor, mBob;

		public ServerTests()
		{
			LicenseMachine();
			mAuthor = MakeAlias("author@example.com");
			mBob = MakeAlias("bob@example.com");
			mServers = new StandIn(mDir);
		}

		public void Dispose()
		{
			mServers.Dispose();
		}

		[Fact]
		public void InternetTimeIsTheTimeServersTime()
		{
			Assert.InRange(RMCTimeMgr.pSingle.GetInternetTime(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		}

		[Fact]
		public void ContainerWithNoLocalKeyHolderEndsInDecryptErrorFromTheKeyServer()
		{
			UseAliases(mAuthor);
			CertBundle.ImportCert(mBob.pCertifiedUser);
			RMContainer container = RMContainer.CreateNewContainer("author@example.com");
			container.pPartitions.pRights.AffirmRightsGroup("Viewers").AddRecipient("bob@example.com", false);
			string ecc = Path.Combine(mDir, "out.ecc");
			container.WriteToFile(ecc, true);

			UseAliases(MakeAlias("dave@example.com"));	// a machine that is not a recipient's
			ErrEnum e = Assert.Throws<ErrEnum>(() => RMContainer.ReadFromFile(ecc));

			Assert.Equal(ErrEnum.eType.DECRYPT_ERROR, e.pType);
		}

		[Fact]
		public void RegistrationWithThisMachinesFingerprintIsRefusedByTheLicensingServer()
		{
			SetStaticField(typeof(HWFingerprint), "mSingle", null);	// read afresh from this machine
			TextWriter console = Console.Out;
			StringWriter serverLog = new StringWriter();
			Console.SetOut(serverLog);
			DialogResult result;
			try
			{
				using (CreateAliasForm form = new CreateAliasForm())
				{
					form.Shown += delegate
					{
						form.Controls.Find("m_txtEmail", true)[0].Text = "bob@example.com";
						form.Controls.Find("m_txtPassword", true)[0].Text = "password";
						((Button)form.AcceptButton).PerformClick();
					};
					result = form.ShowDialog();
				}
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.Equal(DialogResult.Abort, result);
			Assert.Contains("POST /TELVILIOLicensingService.asmx", serverLog.ToString());
		}

		[Fact]
		public void LoginWithTheServerDownFailsWithTheRefusedConnection()
		{
			mServers.Server.Stop();	// nothing answers at the server's address now

			Exception e = Record.Exception(() => new LicenseRegistrationClient().Login("bob@example.com", "hash", new AsymmetricKeyPairRSA()));

			Assert.Equal(WebExceptionStatus.ConnectFailure, Assert.IsType<WebException>(e).Status);
			Assert.Equal(-1, new LicenseRegistrationClient().Test());
		}
	}
}
