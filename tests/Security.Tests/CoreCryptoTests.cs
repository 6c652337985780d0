using System;
using System.IO;
using System.Text;
using TELVILIO;
using Xunit;

namespace Security.Tests
{
	public class CoreCryptoTests
	{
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
			writer.Write(plain, 0, 70001);
			writer.Write(plain, 70001, plain.Length - 70001);
			writer.Close();
			Assert.Equal(key.GetPaddedLength(plain.Length), cipher.Length);

			cipher.Position = 0;
			MemoryStream back = new MemoryStream();
			key.CreateSymStreamReader(cipher).Read(back, plain.Length);
			Assert.Equal(plain, back.ToArray());
			Assert.Equal(cipher.Length, cipher.Position);
		}
	}
}
