using System.Security.Permissions;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Tracks whether a released product is running.
	/// </summary>
	[StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = "0x002400000480000094000000060200000024000052534131000400000100010025B2F82C49924527A7853779CF30993D30CF63F0DEA189775DDB4D071BE50D54E5F910B20CAB403F08C5343A38A41DDFB8452CACE2996428F4FBF666E622DC3D0F982BC347FE94309E5448D6D22675D8655ABEE82627104632ECF481097C91571411BB1D224F8FE9227638DFCF844E47F78FCE62332C705B3C0FEA0ED4BD46BD")]
	public static class ReleasedProductPermission
	{
		/// <summary>
		/// Process-wide state shared by all callers; there is no locking, so Assert and
		/// RevertAssert are expected to be paired by one caller at a time.
		/// </summary>
		private static bool PermissionFlag { get; set; }

		/// <summary>
		/// Marks the released product as running.  Throws if this was already called
		/// without a matching call to RevertAssert.
		/// </summary>
		public static void Assert()
		{
			if (PermissionFlag)
			{
				throw new System.Security.SecurityException(TextManager.Current["securityExceptionAssertWasAlreadyCalled"]);
			}
			else
				PermissionFlag = true;
		}

		/// <summary>
		/// Throws if the flag is not set, so every call must match an earlier Assert.
		/// </summary>
		public static void RevertAssert()
		{
			if (!PermissionFlag)
			{
				throw new System.Security.SecurityException(TextManager.Current["securityExceptionAssertHasntBeenCalled"]);
			}
			else
				PermissionFlag = false;
		}

		/// <summary>
		/// Returns true if Assert has been called and not reverted.
		/// </summary>
		public static bool IsReleasedProductRunning()
		{
			return PermissionFlag;
		}
	}
}
