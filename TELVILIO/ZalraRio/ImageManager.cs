using System.Drawing;
using System.Resources;
using System.Reflection;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Manages the images that we load from resources.
	/// This class is designed to act like a singleton. It is no longer an actual
	/// singleton because of the way it was being created in a static initializer.
	/// This would get created before blather, and the font choice would be wrong.
	/// </summary>
	public class ImageManager
	{
		/// <summary>
		/// Only created once.
		/// </summary>
		static private ImageManager mSingle = new ImageManager();
		/// <summary>
		/// Always hands back the instance built by the field initializer, even if other instances
		/// are created with the public constructor.
		/// </summary>
		public static ImageManager pSingle
		{
			get
			{
				return mSingle;
			}
		}

		/// <summary>
		/// A reference-type const can only hold null.
		/// </summary>
		private const Image mMissingImage = null;

		/// <summary>
		/// Use mResMgr.GetObject( ) to load the images from the resources.
		/// </summary>
		private ResourceManager mResMgr;

		/// <summary>
		/// Name of the resource to load images from.
		/// </summary>
		public static string pResourcePath
		{
			get 
			{ 
				// This is the manifest resource base name inside the executing assembly. A
				// mismatch does not fail here; it surfaces later when GetObject is called.
				return "DaltaVik.UserFeedback.UserFeedback";
			}
		}

		/// <summary>
		/// Don't call this. Use the singleton.
		/// </summary>
		public ImageManager()
		{
			// If construction throws, mResMgr is left null instead of propagating, so the type
			// initializer that builds mSingle cannot fail.
			try 
			{
				mResMgr = new ResourceManager( pResourcePath, Assembly.GetExecutingAssembly() );
				ErrEnum.Assert( mResMgr != null );
			} 
			catch 
			{
				mResMgr = null;
			}
		}

		public Image getImage( DeniedImage deniedRight )
		{
			string imageName = getImageName( deniedRight );
			try
			{
				// Reads through mSingle's resource manager, not this instance's. A null manager, a
				// missing resource set, or a resource that is not an Image all throw and land in
				// the catch. A name that is not found comes back as null and casts to null.
				return ( Image )mSingle.mResMgr.GetObject( imageName );
			}
			catch
			{
				// Callers must handle a null image for every kind of failure.
				return null;
			}
		}

		public string getImageName( DeniedImage deniedRight )
		{
			// An unrecognized value falls to the default branch and gets the same image as
			// genericDenied.
			switch  ( deniedRight )
			{
			case DeniedImage.accessDenied:
				return "AccessDenied.gif";
			case DeniedImage.exportDenied:		
				return "ExportDenied.gif";
			case DeniedImage.forwardDenied:		
				return "ForwardDenied.gif";
			case DeniedImage.genericDenied:		
				return "DeniedbcNoRights.gif";
			case DeniedImage.printDenied:		
				return "PrintDenied.gif";
			case DeniedImage.screenCaptureDenied:		
				return "ScreenCaptDenied.gif";
			case DeniedImage.timeExpired:		
				return "DeniedbcTimeExpire.gif";
			case DeniedImage.viewDenied:		
				return "ViewDenied.gif";
			default:
				return "DeniedbcNoRights.gif";
			}
		}
	}
}
