/*
 * Tests the cryptographic building blocks without a container: stream encryption for each
 * symmetric species, hashing through a stream, secure and signed envelopes, encrypted file
 * records, serialization of an unknown type, enum remapping by name and the encrypted debug log.
 * Every object is made by species through CryptoMgr.pSingle, after the constructor's init has
 * registered the serial names.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TELVILIO;
using Xunit;
using ZalraRio;

namespace Security.Tests
{
	public class CoreCryptoTests
	{
		public CoreCryptoTests()
		{
			TELVILIOCommonLibInit.Init();	// the serial names, as every program registers them first
		}

		[Theory]
		[InlineData(CryptTypeID.eSpecies.AES)]
		[InlineData(CryptTypeID.eSpecies.TRIPLEDES)]
		[InlineData(CryptTypeID.eSpecies.PBE_SHA1_RC2_40)]
		public void SymmetricStreamRoundTrip(CryptTypeID.eSpecies species)
		{
			iSymmetricKey key = CryptoMgr.pSingle.CreateSymmetricKey(species);
			key.GenerateParams();
			byte[] plain = new byte[100000];
			new Random(1).NextBytes(plain);

			MemoryStream cipher = new MemoryStream();
			SymStreamWriter writer = key.CreateSymStreamWriter(cipher);
			// The 100000 bytes go in as two writes split at 70001, an odd offset that no 8- or
			// 16-byte block divides. The writer must therefore carry a partial block across calls,
			// and Close writes the final padded block.
			writer.Write(plain, 0, 70001);
			writer.Write(plain, 70001, plain.Length - 70001);
			writer.Close();
			// The cipher length must equal GetPaddedLength of the plain length, so nothing besides
			// the padded data is written.
			Assert.Equal(key.GetPaddedLength(plain.Length), cipher.Length);

			cipher.Position = 0;
			MemoryStream back = new MemoryStream();
			// The reader is given the plain length so that it can drop the padding. After reading,
			// the cipher stream must be consumed to its end.
			key.CreateSymStreamReader(cipher).Read(back, plain.Length);
			Assert.Equal(plain, back.ToArray());
			Assert.Equal(cipher.Length, cipher.Position);
		}

		[Fact]
		public void Md5HasherStreamHashesTheBytesWrittenFromAnOffset()
		{
			byte[] data = Encoding.ASCII.GetBytes("header:the hashed part");
			HasherStream stream = new HasherStream(CryptoMgr.pSingle.CreateHasher(CryptTypeID.eSpecies.MD5));
			// Only the bytes after the seven-character prefix are written, so the hash must equal
			// MD5 of that same slice.
			stream.Write(data, 7, data.Length - 7);

			Assert.Equal(MD5.Create().ComputeHash(data, 7, data.Length - 7), stream.GetHash());
		}

		[Fact]
		public void SecureEnvelopeOpensOnlyWithTheRecipientsKey()
		{
			iAsymmetricKeyPair recipient = CryptoMgr.pSingle.CreateAsymmetricKeyPair(CryptTypeID.eSpecies.RSA);
			iAsymmetricKeyPair other = CryptoMgr.pSingle.CreateAsymmetricKeyPair(CryptTypeID.eSpecies.RSA);
			byte[] plain = Encoding.ASCII.GetBytes("a message for one recipient");

			SecureEnvelope envelope = new SecureEnvelope();
			envelope.Encrypt(recipient.CreatePublicKey(), CryptTypeID.eSpecies.AESRijndael256, plain);
			SecureEnvelope received = (SecureEnvelope)SerialMgr.SerialFromBytes(SerialMgr.SerialToBytes(envelope));

			// Only the first plain.Length bytes of the decryption are compared, so any bytes past
			// the message go unchecked. Decrypting with a different key pair must throw a
			// CryptographicException or a subtype.
			Assert.Equal(plain, received.Decrypt(recipient).Take(plain.Length));
			Assert.ThrowsAny<CryptographicException>(() => received.Decrypt(other));
		}

		[Fact]
		public void SignedEnvelopeVerifiesUntilTampered()
		{
			iAsymmetricKeyPair signer = CryptoMgr.pSingle.CreateAsymmetricKeyPair(CryptTypeID.eSpecies.RSA_1024);
			SignedEnvelope envelope = new SignedEnvelope();
			envelope.pContents = Encoding.ASCII.GetBytes("signed contents");
			envelope.Sign(CryptTypeID.eSpecies.SHA1160, signer);

			SignedEnvelope received = (SignedEnvelope)SerialMgr.SerialFromBytes(SerialMgr.SerialToBytes(envelope));
			Assert.True(received.Verify(signer.CreatePublicKey()));
			Assert.False(received.Verify(CryptoMgr.pSingle.CreateAsymmetricKeyPair(CryptTypeID.eSpecies.RSA).CreatePublicKey()));

			// Flipping the low bit of the first content byte must make verification fail.
			received.pContents[0] ^= 1;
			Assert.False(received.Verify(signer.CreatePublicKey()));
			// After Unsign, verification fails even with the signer's own key.
			received.Unsign();
			Assert.False(received.Verify(signer.CreatePublicKey()));
		}

		[Fact]
		public void FileRecordsInlineAndExtract()
		{
			iSymmetricKey key = CryptoMgr.pSingle.CreateSymmetricKey(CryptTypeID.eSpecies.TRIPLEDES);
			key.GenerateParams();
			string first = Path.GetTempFileName();
			string second = Path.GetTempFileName();
			File.WriteAllText(first, "first file, 29 bytes of text");
			File.WriteAllText(second, "second");

			MemoryStream container = new MemoryStream();
			FileCryptoMgr.pSingle.InlineFile(key, container, first);
			FileCryptoMgr.pSingle.InlineFile(key, container, second);
			// The first text is 28 ASCII characters and WriteAllText adds no byte order mark by
			// default. The two records therefore take the transformed lengths of 28 and 6 bytes,
			// with nothing else in the stream.
			Assert.Equal(FileCryptoMgr.pSingle.GetTransformedLength(key, 28) + FileCryptoMgr.pSingle.GetTransformedLength(key, 6), container.Length);

			container.Position = 0;
			// Records are read in order, so the first is skipped to reach the second.
			FileCryptoMgr.pSingle.SkipCryptoFile(key, container);
			Stream extracted = FileCryptoMgr.pSingle.ExtractFileToMemStream(key, container);
			Assert.Equal("second", new StreamReader(extracted).ReadToEnd());

			// A record whose stored cipher size does not fit its plain size is refused.
			container.Position = 8;
			container.WriteByte(0xFF);
			container.Position = 0;
			ErrEnum error = Assert.Throws<ErrEnum>(() => FileCryptoMgr.pSingle.ExtractFileToMemStream(key, container));
			Assert.Equal(ErrEnum.eType.INVALID_OBJECT, error.pType);
			Assert.Throws<ErrEnum>(() => FileCryptoMgr.pSingle.InlineFile(key, container, first + ".missing"));
			File.Delete(first);
			File.Delete(second);
		}

		[Fact]
		public void BytesNamingATypeTheProductDoesNotHoldAreNotRead()
		{
			// Queue is not a type the library registers, so reading its bytes yields null rather
			// than an exception.
			Assert.Null(SerialMgr.SerialFromBytes(SerialMgr.SerialToBytes(new Queue())));
		}

		enum ColorV1 { Red, Green, Blue }
		enum ColorV2 { Blue, Red, Purple }

		[Fact]
		public void SerializedEnumValuesAreRemappedByName()
		{
			// Color is first registered as ColorV1 with ColorV2.Purple as the fallback, and the
			// context saved at that point records that shape. Registering it again as ColorV2 lets
			// the remapper from the saved context match values by name.
			EnumMgr.RegisterEnum("Tests.Color", typeof(ColorV1), ColorV2.Purple);
			EnumRemappingContext context = new EnumRemappingContext();
			context.RegisterEnum("Tests.Color");
			byte[] saved = SerialMgr.SerialToBytes(context);

			EnumMgr.RegisterEnum("Tests.Color", typeof(ColorV2), ColorV2.Purple);
			EnumRemapper remapper = ((EnumRemappingContext)SerialMgr.SerialFromBytes(saved)).GetRemapper("Tests.Color");

			// ColorV1.Blue is 2 and maps to ColorV2.Blue, which is 0. Green has no name in
			// ColorV2, so it falls to the fallback, Purple.
			Assert.Equal(ColorV2.Blue, (ColorV2)remapper.Remap(ColorV1.Blue));
			Assert.Equal(ColorV2.Red, (ColorV2)remapper.Remap(ColorV1.Red));
			Assert.Equal(ColorV2.Purple, (ColorV2)remapper.Remap(ColorV1.Green));
		}

		[Fact]
		public void DebugLogStartsWithTheWrappedSessionKey()
		{
			DebugLog.Open();
			DebugLog.WriteLine("secret line {0}", 42);
			// The open log is found as the single file in the log folder that cannot be opened for
			// reading while DebugLog holds it. Single fails the test if no such file, or more than
			// one, is found.
			FileInfo log = new DirectoryInfo(DebugLog.pLogFilePath).GetFiles("*" + DebugLog.pLogFileExt)
				.Single(f => { try { f.OpenRead().Close(); return false; } catch (IOException) { return true; } });
			DebugLog.Close();

			try
			{
				using (Stream stream = log.OpenRead())
				{
					// The log must begin with a serialized EncryptedSessionKey, followed by a body
					// that is not empty and in which the written text does not appear as ASCII.
					Assert.IsType<EncryptedSessionKey>(SerialMgr.SerialFromStream(stream));
					byte[] rest = new byte[stream.Length - stream.Position];
					stream.Read(rest, 0, rest.Length);
					Assert.NotEmpty(rest);
					Assert.DoesNotContain("secret line", Encoding.ASCII.GetString(rest));
				}
			}
			finally
			{
				log.Delete();	// the log sits in the user's home folder
			}
		}
	}
}
