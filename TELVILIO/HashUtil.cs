/*
 * Computes SHA256 digests of byte arrays or strings, returned raw or as hex text. Each call writes
 * the input through a BinaryWriter into a HasherStream built on the SHA256 hasher CryptoMgr
 * supplies, then asks the stream for the hash.
 */
using System.Security.Cryptography;
using ZalraRio;

/************************************************************************************************************
 Cryptographic hash function utilities
***********************************************************************************************************/
namespace TELVILIO
{
  public class HashUtil
  {
    public static byte[] BytesToHash(byte[] bytes)
    {
      HasherStream stream = new HasherStream(CryptoMgr.pSingle.CreateHasher(CryptTypeID.eSpecies.SHA256));
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

      writer.Write(bytes);
      return stream.GetHash();
    }

    public static string BytesToHashString(byte[] bytes)
    {
      return HexConvert.BytesToHexStr(BytesToHash(bytes));
    }

    public static byte[] StringToHash(string str)
    {
      HasherStream stream = new HasherStream(CryptoMgr.pSingle.CreateHasher(CryptTypeID.eSpecies.SHA256));
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

      // BinaryWriter.Write(string) emits a length prefix before the UTF-8 bytes, so the digest
      // covers that prefix and differs from hashing the bare text; Write(byte[]) in BytesToHash
      // adds no prefix.
      writer.Write(str);
      return stream.GetHash();
    }

    public static string StringToHashString(string str)
    {
      return HexConvert.BytesToHexStr(StringToHash(str));
    }
  }
}
