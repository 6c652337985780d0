namespace TELVILIO
{
	/// <summary>
	/// Set the Licensing server build file
	/// </summary>
	public class BuildID
	{

		/// <summary>
		/// The ID of the build type
		/// </summary>
		public static eBuildID ID = eBuildID.RELEASE_SERVER;

		/// <summary>
		/// Get the build name
		/// </summary>
		public static string GetBuildIDName()
		{
			// The returned names are labels for display or selection; unlisted enum values give an
			// empty string.
			switch (ID)
			{
				case eBuildID.LOCALHOST:
					return "Local";
				case eBuildID.TEST_SERVER:
					return "Test";
				case eBuildID.JESSE_SERVER:
					return "Morgan";
				case eBuildID.PETER_SERVER:
					return "Riley";
				case eBuildID.BETA_SERVER:
					return "Beta";
				case eBuildID.CUSTOM_SERVER:
					return "Custom";
				case eBuildID.RELEASE_SERVER:
					return "Release";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Returns the static ID, which can be changed at run time by assigning BuildID.ID.
		/// </summary>
		public static eBuildID GetBuildID()
		{
			return ID;
		}

	}
}
