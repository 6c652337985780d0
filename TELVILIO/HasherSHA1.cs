/*
 * Adapts SHA1Managed to the library's hashing and algorithm-identity interfaces, reporting the
 * name SHA1, the hash genus and the SHA1 species, with the OID looked up from the name through
 * CryptoConfig.
 */
using System;
using System.IO.Compression;
using System.Security.Cryptography;

namespace TELVILIO
{
  [Serializable]
  public class HasherSHA1 : SHA1Managed, iHasher, iCryptAlgoTypeID
  {
    #region Protected Members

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
        return "SHA1";
      }
    }

    public CryptTypeID.eGenus pGenus
    {
      get
      {
        return CryptTypeID.eGenus.HASH;
      }
    }

    public CryptTypeID.eSpecies pSpecies
    {
      get
      {
        return CryptTypeID.eSpecies.SHA1;
      }
    }
    #endregion

    #region iHasher Interface
    public HashAlgorithm pHashAlgorithm
    {
      get
      {
        return this;
      }
    }

    /// <summary>
    /// Bytes go straight to HashCore and GetHash calls HashFinal, so all data is fed before the
    /// hash is taken; pHashAlgorithm exposes this same instance and its running state.
    /// </summary>
    public void FeedHash(byte[] array, int ibStart, int cbSize)
    {
      this.HashCore(array, ibStart, cbSize);
    }

    public byte[] GetHash()
    {
      return this.HashFinal();
    }
    #endregion
    #endregion
  }
}
