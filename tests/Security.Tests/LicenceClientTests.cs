using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using TELVILIO;
using ZalraRio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The licence client's state for one test: user folders in a temporary directory, no
	/// licence and no aliases. Tests that need a licensed machine build it behind the licence
	/// checks (the licence server's private key exists nowhere): a hardware licence put where
	/// LicenseClientAPI keeps the one it accepted, and aliases whose certified user is signed
	/// with a key the test makes, standing in for the server's signature. The classes built on it
	/// share these singletons and so join the "Licence client" collection.
	/// </summary>
	public abstract class LicenceClientState
	{
		/// <summary>A fixed machine, so that what a test builds for it does not depend on the machine it runs on.</summary>
		class TestMachine : HWFingerprint
		{
			protected override string GetHardwareIDString() { return "test machine"; }
		}

		/// <summary>
		/// Stands in for a certified user the licence server signed: signed with the test's own
		/// "server" key, and checked against that key. Under a serial name of its own, so that the
		/// alias file it is saved in reads back with it.
		/// </summary>
		[Serializable]
		class ServerSignedUser : CertifiedUser
		{
			public ServerSignedUser(CertifiedUser user)
				: base(user.pUserID, user.pEmailAddress, user.pHardwareID, user.pPublicKey)
			{
				Sign(CryptTypeID.eSpecies.SHA1, sTestServerKey);
				SerialMgr.pBinder.RegisterTypeRemap(this);
			}

			ServerSignedUser(SerializationInfo info, StreamingContext context) : base(info, context) { }

			public override string pSerialName { get { return "Security.Tests.ServerSignedUser"; } }

			public override bool Verify(iPublicKey serverKey) { return base.Verify(sTestServerKey.CreatePublicKey()); }
		}

		/// <summary>Stands in for an alias verification the licence server signed, as ServerSignedUser.</summary>
		[Serializable]
		class ServerSignedVerification : AliasVerification
		{
			public ServerSignedVerification(UserEmailAlias alias)
				: base(alias.pEmailAddress, alias.pCertifiedUser.pHardwareID, alias.pCertifiedUser.pPublicKey, DateTime.Now, string.Empty)
			{
				Sign(CryptTypeID.eSpecies.SHA1, sTestServerKey);
				SerialMgr.pBinder.RegisterTypeRemap(this);
			}

			ServerSignedVerification(SerializationInfo info, StreamingContext context) : base(info, context) { }

			public override string pSerialName { get { return "Security.Tests.ServerSignedVerification"; } }

			public override bool Verify(iPublicKey serverKey) { return base.Verify(sTestServerKey.CreatePublicKey()); }
		}

		/// <summary>
		/// Stands in for a hardware licence the licence server signed, with the account's password, as
		/// ServerSignedUser; the licence file reads back with it.
		/// </summary>
		[Serializable]
		protected class ServerSignedLicence : HWLicense
		{
			public ServerSignedLicence(string password)
			{
				mHardwareID = HWFingerprint.pSingle.pStr;
				mPasswordHash = HashUtil.StringToHashString(password);
				Sign(CryptTypeID.eSpecies.SHA1, sTestServerKey);
				SerialMgr.pBinder.RegisterTypeRemap(this);
			}

			protected ServerSignedLicence(SerializationInfo info, StreamingContext context) : base(info, context) { }

			public override string pSerialName { get { return "Security.Tests.ServerSignedLicence"; } }

			public override bool Verify(iPublicKey serverKey) { return base.Verify(sTestServerKey.CreatePublicKey()); }
		}

		static readonly iAsymmetricKeyPair sTestServerKey = CryptoMgr.pSingle.CreateAsymmetricKeyPair(CryptTypeID.eSpecies.RSA);
		static readonly string sHome = Path.Combine(Path.GetTempPath(), "security-tests-" + Guid.NewGuid().ToString("N"));

		static readonly System.Collections.Generic.List<Timer> sAnswers = new System.Collections.Generic.List<Timer>();

		protected static LicenseClientAPI Api { get { return LicenseClientAPI.pSingle; } }

		/// <summary>This test's own folder, under the temporary directory.</summary>
		protected readonly string mDir = Directory.CreateDirectory(Path.Combine(sHome, Guid.NewGuid().ToString("N"))).FullName;

		protected LicenceClientState()
		{
			// an answer whose dialog never showed must not answer this test's
			foreach (Timer timer in sAnswers)
				timer.Dispose();
			sAnswers.Clear();
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(sHome, "config"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(sHome, "data"));
			PortisLibInit.Init();
			UseAliases();
			SetField(Api, "mHWLicense", null);
		}

		/// <summary>Writes the text to the named file in the test's folder.</summary>
		protected string WriteFile(string name, string text)
		{
			string path = Path.Combine(mDir, name);
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>
		/// Answers the next dialog of type T to show with the result; the returned flag tells
		/// whether it showed.
		/// </summary>
		protected static bool[] Answer<T>(DialogResult result) where T : Form
		{
			return Answer<T>(delegate(T form) { form.DialogResult = result; });
		}

		/// <summary>
		/// Answers the next dialog of type T to show by acting on it.
		/// </summary>
		protected static bool[] Answer<T>(Action<T> answer) where T : Form
		{
			bool[] shown = new bool[1];
			Timer timer = new Timer();
			sAnswers.Add(timer);
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && form.Visible)
					{
						timer.Dispose();
						shown[0] = true;
						answer((T)form);
						return;
					}
				}
			};
			timer.Start();
			return shown;
		}

		/// <summary>The state UpdateHWLicense leaves once it has accepted this machine's licence.</summary>
		protected static void LicenseMachine()
		{
			SetStaticField(typeof(HWFingerprint), "mSingle", new TestMachine());
			HWLicense licence = new HWLicense();
			licence.pHardwareID = HWFingerprint.pSingle.pStr;
			SetField(Api, "mHWLicense", licence);
		}

		/// <summary>An alias activated with a certified user the (test) server signed.</summary>
		protected static UserEmailAlias MakeAlias(string email)
		{
			UserEmailAlias alias = new UserEmailAlias(1, email, HWFingerprint.pSingle.pStr);
			alias.Activate(new ServerSignedUser(alias.pCertifiedUser));
			return alias;
		}

		/// <summary>An alias as the (test) server's verification leaves it, for 12 hours.</summary>
		protected static UserEmailAlias MakeVerifiedAlias(string email)
		{
			UserEmailAlias alias = MakeAlias(email);
			alias.Verify(new ServerSignedVerification(alias));
			return alias;
		}

		/// <summary>The lists UpdateAliases fills: these aliases are the machine's valid ones.</summary>
		protected static void UseAliases(params UserEmailAlias[] aliases)
		{
			Api.pValidEmailAliases.Clear();
			Api.pUnvalidatedAliases.Clear();
			Api.pUnactivatedAliases.Clear();
			Api.pCertifiedUserList.Clear();
			Api.pAliasDictionary.Clear();
			foreach (string cache in new string[] { "mValidAliasNames", "mUnactivatedAliasNames", "mAllAliasNames" })
				SetField(Api, cache, null);

			foreach (UserEmailAlias alias in aliases)
			{
				Api.pValidEmailAliases.Add(alias);
				Api.pCertifiedUserList.Add(alias.pCertifiedUser);
				Api.pAliasDictionary[alias.pEmailAddress.ToLower()] = alias;
			}
		}

		protected static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		protected static T GetField<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		protected static void SetStaticField(Type type, string name, object value)
		{
			type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		}
	}

	[Collection("Licence client")]
	public class LicenceClientTests : LicenceClientState
	{
		[Fact]
		public void InitWithoutLicenceFileLeavesNoLicenceAndNoAliases()
		{
			Assert.False(File.Exists(HWLicense.GetLicenseFileName()));

			Api.Init();

			Assert.Null(Api.pHWLicense);
			Assert.False(Api.IsLicensed());
			Assert.Empty(Api.pValidEmailAliases);
			Assert.False(Api.HasEmailAlias("someone@example.com", true));
		}

		[Fact]
		public void AliasWhoseUserIsNotServerSignedIsNotValid()
		{
			LicenseMachine();
			UserEmailAlias alias = new UserEmailAlias(1, "mallory@example.com", HWFingerprint.pSingle.pStr);
			// signed, but by a key of its own and not by the licence server
			alias.pCertifiedUser.Sign(CryptTypeID.eSpecies.SHA1, CryptoMgr.pSingle.CreateAsymmetricKeyPair(CryptTypeID.eSpecies.RSA));
			Assert.True(alias.pCertifiedUser.IsSigned());

			Assert.False(alias.IsValid());
			Api.AddAlias(alias);
			Assert.False(Api.HasEmailAlias("mallory@example.com"));
		}

		[Fact]
		public void PreferencesChangedAndSavedReadBackAfterReload()
		{
			TaceoPrefs.Reset();
			TaceoPrefs.pSingle.ViewerZoom = "150%";
			TaceoPrefs.pSingle.UpdateRate = AutoUpdater.UpdateRate.EveryXDays;
			PrefMgr.pSingle.SavePrefs();

			TaceoPrefs.pSingle.ViewerZoom = "changed after saving";
			PrefMgr.ReloadPrefs();
			TaceoPrefs.Reset();

			Assert.Equal("150%", TaceoPrefs.pSingle.ViewerZoom);
			Assert.Equal(AutoUpdater.UpdateRate.EveryXDays, TaceoPrefs.pSingle.UpdateRate);
		}
	}
}
