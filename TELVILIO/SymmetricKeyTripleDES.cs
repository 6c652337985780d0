/*
 * Wraps a TripleDES provider as a symmetric key object set up with the smallest legal key and
 * block sizes, zero padding and CBC mode by default. Key, IV and mode are cached in fields and
 * pushed into the provider by their setters, which the deserialization constructor uses to rebuild
 * the provider from the stored values. Encrypt and Decrypt run byte arrays through the
 * SymStreamWriter and SymStreamReader built on the same provider, and GetPaddedLength predicts the
 * ciphertext size.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Runtime.Serialization;

namespace TELVILIO
{
  [Serializable]
  public class SymmetricKeyTripleDES : iSymmetricKey, iCryptAlgoTypeID, iSerial, ISerializable
  {
    #region Public Members
    ///<summary>
    /// Cached local serialization name
    ///</summary>
    private string pLocalSerialName
    {
      get
      {
        return "TELVILIO.SymmetricKeyTripleDES";
      }
    }
    #endregion

    #region iCryptAlgoTypeID Interface
    public string pOID
    {
      get
      {
        return CryptoConfig.MapNameToOID(pSimpleName);
      }
    }

    public string pSimpleName
    {
      get
      {
        return "TripleDES"; ;
      }
    }

    public CryptTypeID.eGenus pGenus
    {
      get
      {
        return CryptTypeID.eGenus.SYMMETRIC;
      }
    }

    public CryptTypeID.eSpecies pSpecies
    {
      get
      {
        return CryptTypeID.eSpecies.TRIPLEDES;
      }
    }
    #endregion

    #region iSymmetricKey Interface
    ///<summary>
    /// cached key
    ///</summary>
    byte[] mKey;

    public byte[] pKey
    {
      get
      {
        return mKey;
      }

      set
      {
        mKey = value;
        // Assigning a key of a length TripleDES does not accept makes the provider throw.
        mSymAlgo.Key = mKey;
      }
    }

    ///<summary>
    /// cached initialization vector
    ///</summary>
    byte[] mIV;

    public byte[] pIV
    {
      get
      {
        return mIV;
      }

      set
      {
        mIV = value;
        mSymAlgo.IV = mIV;
      }
    }

    public CipherMode pMode
    {
      get
      {
        return mMode;
      }

      set
      {
        mMode = value;
        mSymAlgo.Mode = value;
      }
    }

    public void Clear()
    {
      if (mKey != null)
      {
        // Overwrites the cached bytes with zeros before dropping the references; nothing is done
        // to mSymAlgo.
        for (int index = 0; index < mKey.Length; index++)
        {
          mKey[index] = 0;
        }

        mKey = null;
      }

      if (mIV != null)
      {
        for (int index = 0; index < mIV.Length; index++)
        {
          mIV[index] = 0;
        }

        mIV = null;
      }
    }

    public ICryptoTransform CreateDecryptor()
    {
      return mSymAlgo.CreateDecryptor();
    }

    public ICryptoTransform CreateEncryptor()
    {
      return mSymAlgo.CreateEncryptor();
    }

    public SymStreamReader CreateSymStreamReader(Stream stream)
    {
      SymStreamReader retVal = new SymStreamReader(stream, mSymAlgo);
      return retVal;
    }

    public SymStreamWriter CreateSymStreamWriter(Stream stream)
    {
      SymStreamWriter retVal = new SymStreamWriter(stream, mSymAlgo);
      return retVal;
    }

    public byte[] Decrypt(byte[] cipherBytes)
    {
      MemoryStream plainStream = new MemoryStream(cipherBytes);
      Stream retStream = CreateSymStreamReader(plainStream);

      // With zero padding the decrypted block data is as long as the ciphertext, so any padding
      // zeros stay at the end of the returned array.
      byte[] retBytes = new byte[cipherBytes.Length];

      retStream.Read(retBytes, 0, retBytes.Length);

      return retBytes;
    }

    public byte[] Encrypt(byte[] plainBytes)
    {
      MemoryStream retStream = new MemoryStream(plainBytes.Length);
      SymStreamWriter encStream = CreateSymStreamWriter(retStream);

      encStream.Write(plainBytes, 0, plainBytes.Length);
      encStream.Close();


      // GetBuffer returns the whole internal array, so capacity is first cut to the written
      // length; 10 plain bytes thus yield exactly 16 cipher bytes.
      retStream.Capacity = (int)retStream.Length;
      return retStream.GetBuffer();
    }

    public void GenerateParams()
    {
      mSymAlgo.GenerateIV();
      // The provider generates fresh values and the copies it returns are cached, so mSymAlgo
      // already holds them and no setter call is needed.
      mIV = mSymAlgo.IV;

      mSymAlgo.GenerateKey();
      mKey = mSymAlgo.Key;
    }

    public long GetPaddedLength(long length)
    {
      // calculate size with padding
      // 8 bits per byte
      // assuming mBlockSize is using pad to zeros
      int bytesPerBlock = mSymAlgo.BlockSize >> 3;
      // Rounds up to whole blocks: with the 64-bit TripleDES block, 8 bytes each, a length of 10
      // gives 2 blocks or 16 bytes, 16 stays 16 and 0 gives 0.
      long numBlocks = length / bytesPerBlock;
      if ((length % bytesPerBlock) > 0)
      {
        numBlocks += 1;
      }

      return numBlocks * bytesPerBlock;
    }
    #endregion

    #region Protected Members
    CipherMode mMode = CipherMode.CBC;

    /// <summary>
    /// Replaced by Init in both constructors, so every instance ends up with the configured
    /// provider.
    /// </summary>
    SymmetricAlgorithm mSymAlgo = new TripleDESCryptoServiceProvider();
    #endregion

    #region Public Methods
    ///<summary>
    /// Default Constructor
    ///</summary>
    public SymmetricKeyTripleDES()
    {
      // Field initializers run first, so mMode is already CBC when Init applies it.
      Init();
    }
    #endregion

    #region Protected Methods
    void Init()
    {
      // For TripleDES the smallest legal sizes are a 128-bit key and a 64-bit block.
      mSymAlgo = new TripleDESCryptoServiceProvider();

      // use the minimum key size
      mSymAlgo.KeySize = mSymAlgo.LegalKeySizes[0].MinSize;

      // use the minimum block size
      mSymAlgo.BlockSize = mSymAlgo.LegalBlockSizes[0].MinSize;

      // specify in serialization streams
      mSymAlgo.Padding = PaddingMode.Zeros;

      // restore mode
      mSymAlgo.Mode = mMode;
    }
    #endregion

    #region iSerial Implementation
    ///<summary>
    /// Cached local serialization name
    ///</summary>
    public string pSerialName
    {
      get
      {
        return pLocalSerialName;
      }
    }

    ///<summary>
    /// Deserialization constructor
    ///</summary>
    protected SymmetricKeyTripleDES(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      // Init runs before the setters so the stored key, IV and mode land on a freshly configured
      // provider and replace the CBC set by Init.
      Init();

      pKey = (byte[])serializationInfo.GetValue("Key", typeof(byte[]));
      pIV = (byte[])serializationInfo.GetValue("IV", typeof(byte[]));
      pMode = (CipherMode)SerialMgr.GetField(serializationInfo, "Mode", CipherMode.ECB);
    }

    ///<summary>
    /// IDeserializationProvider Implementation
    ///</summary>
    public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      serializationInfo.FullTypeName = pSerialName;

      // serialize the local type
      serializationInfo.AddValue(pLocalSerialName, 0);

      serializationInfo.AddValue("Key", mKey);
      serializationInfo.AddValue("IV", mIV);
      // Mode is stored as an int, and the key and IV as the raw cached arrays, which may be null
      // after Clear.
      serializationInfo.AddValue("Mode", (int)mMode);
    }
    #endregion
  }
}
