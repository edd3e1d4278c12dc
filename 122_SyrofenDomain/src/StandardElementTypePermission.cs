/*
 * Keeps one static, process-wide flag: Assert sets it, RevertAssert clears it, and IsGranted
 * reports it. Calls must alternate. Calling Assert while the flag is already set, or RevertAssert
 * while it is clear, throws SecurityException with localized text and leaves the flag unchanged.
 */
using System.Security.Permissions;

namespace Syrofen.Domain
{
	/// <summary>
	/// The LinkDemand is checked when a caller links to this class, so only an assembly carrying
	/// the strong-name identity with this public key can bind to it.
	/// </summary>
	[StrongNameIdentityPermissionAttribute(SecurityAction.LinkDemand,PublicKey = "0x002400000480000094000000060200000024000052534131000400000100010025B2F82C49924527A7853779CF30993D30CF63F0DEA189775DDB4D071BE50D54E5F910B20CAB403F08C5343A38A41DDFB8452CACE2996428F4FBF666E622DC3D0F982BC347FE94309E5448D6D22675D8655ABEE82627104632ECF481097C91571411BB1D224F8FE9227638DFCF844E47F78FCE62332C705B3C0FEA0ED4BD46BD")]
	public sealed class StandardElementTypePermission
	{
		#region Members

		private static bool permissionFlag = false;
		#endregion

		#region Constructor
		private StandardElementTypePermission()
		{
		}
		#endregion

		#region Public Methods
		public static void Assert()
		{
			if (permissionFlag)
				throw new System.Security.SecurityException(Syrofen.Support.Support.TextManager.Current[ "hd.error.SecurityExceptionAssertWasAlreadyCalled" ]);
			permissionFlag = true;
		}

		public static void RevertAssert()
		{
			if (!permissionFlag)
				throw new System.Security.SecurityException(Syrofen.Support.Support.TextManager.Current[ "hd.error.SecurityExceptionAssertHasntBeenCalled" ]);
			permissionFlag = false;
		}
		
		public static bool IsGranted()
		{
			return permissionFlag;
		}

		#endregion
	}
}
