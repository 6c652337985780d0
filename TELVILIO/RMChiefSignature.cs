using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using ZalraRio;

namespace TELVILIO {
/// <summary>
/// RMC element carrying Signature
/// </summary>
[Serializable()]
public class RMCElemSig : iSerial
{
	protected RMCElement mRMCElement;
	public RMCElement pRMCElement { get { return mRMCElement; } }
	
	protected Signature mSignature;
	public Signature pSignature { get { return mSignature; } }

	protected bool mIsValid;
	public bool pIsValid { get { return mIsValid; } }

	protected bool mExists;
	public bool pExists { get { return mExists; } }

	protected string mName = string.Empty;
	public string pName { get { return mName; } }

	public RMCElemSig()
	{
		// used for deferred construction from SerialMgr
	}

	/// <summary>
	/// Signs the element's hash with the given key pair at once, so a new instance always starts
	/// valid and existing.
	/// </summary>
	public RMCElemSig(RMCElement element, iAsymmetricKeyPair keyPair)
	{
		ErrEnum.Assert(element is iHashable);            // the element must be a baseline or other RMCElement
		mRMCElement = element;
		mSignature = new Signature();
		mSignature.Sign
					(
						(iHashable)mRMCElement,
						TaceoLibPrefs.pSingle.pCryptoPrefs.pHashSpecies,
						keyPair
					);
		mIsValid = true;								// if all of this passed, we must be valid
		mExists = true;
		mName = element.pName;
	} // RMCElemSig

	// NOTE: this must be called by the receiver of an RMC, to check the integrity of the signature section
	public bool Verify(iPublicKey publicKey)
	{
		// A null element means the signed item was removed from the container after signing; the
		// signature then counts as invalid even though its bytes are intact.
		if (mRMCElement == null)  
		{
			// The signed element has been removed from the container.
			mIsValid = false;
			mExists = false;
		}
		else 
		{
			ErrEnum.Assert(mRMCElement != null);
			mIsValid = mSignature.Verify( (iHashable)mRMCElement, publicKey );
			mExists = true;
		}
		return mIsValid;
	}

	// iSerial  -----------------------------------------------------------------------
	#region iSerial
	public string pSerialName { get { return "TELVILIO.RMCElemSig"; } }
	/// <summary>
	/// Only the element and signature are restored; validity and existence stay false until Verify
	/// is called.
	/// </summary>
	protected RMCElemSig(SerializationInfo serializationInfo, StreamingContext streamingContext)
	{
		mRMCElement = (RMCElement)serializationInfo.GetValue("Element", typeof(RMCElement));
		mSignature =  (Signature)serializationInfo.GetValue("Signature", typeof(Signature));
	}

	public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
	{
		serializationInfo.FullTypeName = pSerialName;
		serializationInfo.AddValue("Element", mRMCElement);
		serializationInfo.AddValue("Signature", mSignature);
	}
	#endregion

	/// <summary>
	/// Matches by reference, so only the exact removed element instance clears this signature.
	/// </summary>
	public void DeleteElement(RMCElement element)
	{
		if (element == mRMCElement) {
			mRMCElement = null;
			mIsValid = false;
			mExists = false;
		}
	} // DeleteElement
} // RMCElemSig



/// <summary>
/// Signs selected elements of a container.
/// </summary>
[Serializable()]
public class RMCSignatureNode : RMCElement, iSerial, iHashable, IElementSelectionNode
{
	/// <summary>
	/// List of all selected elements and their signatures:
	/// ElementSignature: [0, m)
	/// </summary>
	protected IList mRMCElemSigList = new ArrayList();
    /// <summary>
    /// Each entry is an RMCElemSig; Verify, WriteHashData and SelectedElements cast entries to that
    /// type.
    /// </summary>
    public IEnumerable pRMCElemSigList  { get { return mRMCElemSigList; } }

	protected string mQualification;
    public string pQualification { get { return mQualification; } }

	protected Signature mMasterSignature;

	protected bool mIsValid;
	public bool pIsValid { get { return mIsValid; } }

	protected CertifiedUser mCertifiedUser;
    /// <summary>
    /// Throws if the node was never signed or deserialized, because mCertifiedUser is then null.
    /// </summary>
    public string pSigner { get { return mCertifiedUser.pEmailAddress; } }

    public RMCSignatureNode()
    {	
		// used for deferred construction from SerialMgr
	} // RMCSignatureNode

	/// <summary>
	/// Signs the selected elements on behalf of the signer.
	/// Takes element selection argument to avoid multiple traversals.
	/// </summary>
	public void Sign(string signer, string sigName, ICollection elementSelection, string qualification)
	{				
		// NOTE: we could specify qualification as a separate string stream, but it is convenient to have a text 
		// representation in the container file if we can
		string signUsrFilename = UserEmailAlias.GetLicenseFileName(signer);
		// The signer's key pair comes from their license file, so signing fails on the asserts
		// when that file is missing or invalid.
		UserEmailAlias usrEmailAlias = SerialMgr.SerialFromFile(signUsrFilename) as UserEmailAlias;
		ErrEnum.Assert(usrEmailAlias != null);
		ErrEnum.Assert(usrEmailAlias.IsValid());

		mCertifiedUser = usrEmailAlias.pCertifiedUser;
		ErrEnum.Assert(mCertifiedUser != null);

		// Name and qualification are set before the master signature so both are in place when the
		// node is hashed.
		ChangeName(sigName);
		mQualification = qualification;
		// A null qualification becomes empty because WriteHashData writes it with BinaryWriter,
		// which throws on a null string.
		if (mQualification == null) {
			mQualification = string.Empty;
		}

		// Construct the list of selected elements and their signatures
		mRMCElemSigList = new ArrayList();
		// Elements that are not iHashable are skipped silently, so the signed list can be shorter
		// than the selection.
		foreach (RMCElement element in elementSelection) 
		{
			iHashable hashable = element as iHashable;

			// this SHOULD now be satisfied universally
			if (hashable != null) 
			{
				RMCElemSig newElemSig = new RMCElemSig(element, usrEmailAlias.pKeyPair);
				ErrEnum.Assert(newElemSig != null);
				mRMCElemSigList.Add(newElemSig);
			}
		}

		// The master signature must come last: it hashes this node, whose hash data includes every
		// element signature's hash.
		mMasterSignature = new Signature();
		mMasterSignature.Sign
					(
						this,
						TaceoLibPrefs.pSingle.pCryptoPrefs.pHashSpecies,
						usrEmailAlias.pKeyPair
					);

    } // Sign

	/// <summary>
	/// Stops at the first failing element signature, so later elements keep the validity from their
	/// previous check.
	/// </summary>
	public bool Verify()
	{
		mIsValid = true;
		foreach (RMCElemSig elemSig in mRMCElemSigList) 
		{
			mIsValid = mIsValid && elemSig.Verify(mCertifiedUser.pPublicKey);
			if (!mIsValid) {
				return false;
			}
		}
		// The master check catches elements added, dropped or reordered in the list, since the
		// hash covers the qualification and each signed hash in list order.
		mIsValid = mIsValid && mMasterSignature.Verify(this, mCertifiedUser.pPublicKey);
		return mIsValid;
	}

	// iSerial  -----------------------------------------------------------------------

    #region NO_ASSEMBLY_CHECKING
	public override string pSerialName { get { return "TELVILIO.RMCSignatureNode"; } }
    #endregion

	public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
	{
		base.GetObjectData(serializationInfo, streamingContext);
		serializationInfo.FullTypeName = pSerialName;
		serializationInfo.AddValue("Qual", mQualification);
		serializationInfo.AddValue("ElemList", mRMCElemSigList);
		serializationInfo.AddValue("Master", mMasterSignature);
		serializationInfo.AddValue("Certified", mCertifiedUser);
	} // GetObjectData
	
	protected RMCSignatureNode(SerializationInfo serializationInfo, StreamingContext streamingContext) : 
		base(serializationInfo, streamingContext)
	{
		mQualification = serializationInfo.GetString("Qual");
		mRMCElemSigList = (IList)serializationInfo.GetValue("ElemList", typeof(IList));
		mMasterSignature = (Signature)serializationInfo.GetValue("Master", typeof(Signature));
		mCertifiedUser = (CertifiedUser)serializationInfo.GetValue("Certified", typeof(CertifiedUser));
	} // RMCSignatureNode
	
	/// <summary>
	/// Changing what is written here or its order invalidates every existing master signature.
	/// </summary>
	public void WriteHashData(BinaryWriter binWriter)
	{
		binWriter.Write(mQualification);
		foreach (RMCElemSig elemSig in mRMCElemSigList) 
		{
			binWriter.Write(elemSig.pSignature.pSignedHash); 
		}
	} // WriteHashData

	// IElementSelectionNode

	protected ArrayList mSelectedElements;
	/// <summary>
	/// Built lazily and cached; OnRemoveOtherElement resets the cache so the list is rebuilt after
	/// a removal.
	/// </summary>
	public IList SelectedElements
	{ 
		get 
		{
			if (mSelectedElements == null) 
			{
				mSelectedElements = new ArrayList();
				foreach (RMCElemSig sig in mRMCElemSigList) 
				{
					mSelectedElements.Add(sig);
				}
			}
			return mSelectedElements;
		}
	} // SelectedElements

	/// <summary>
	/// Removing an element marks its signature as missing rather than dropping it, so a later
	/// Verify fails.
	/// </summary>
	public override void OnRemoveOtherElement(RMCElement element)
	{
		foreach (RMCElemSig elemSig in mRMCElemSigList)  
		{
			elemSig.DeleteElement(element);
		}
		mSelectedElements = null;
	} // OnRemoveOtherElement

} // RMCSignatureNode

} // end namespace
