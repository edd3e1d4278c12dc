using System.Security;
using System.Security.Permissions;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Same strong-name link check and strict Assert/RevertAssert pairing as TestSuitePermission,
    /// but with its own separate flag.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = 
        "0x002400000480000094000000060200000024000052534131000400000100010025B2F82C49924527A7853779CF30993D30CF63F0DEA189775DDB4D071BE50D54E5F910B20CAB403F08C5343A38A41DDFB8452CACE2996428F4FBF666E622DC3D0F982BC347FE94309E5448D6D22675D8655ABEE82627104632ECF481097C91571411BB1D224F8FE9227638DFCF844E47F78FCE62332C705B3C0FEA0ED4BD46BD")]
    public static class TestUIPermission
    {
        private static bool permissionFlag = false;

        /// <summary>
        /// Assert the request for test-suite permissions. 
        /// Call RevertAssert once finished using test suite.
        /// </summary>
        public static void Assert()
        {
            if (permissionFlag) { throw new SecurityException(TextManager.Current["securityExceptionAssertWasAlreadyCalled"]); }

            permissionFlag = true;
        }

        /// <summary>
        /// Revert the request for test-suite permissions. 
        /// Call this function once you have finished using the test suite.
        /// </summary>
        public static void RevertAssert()
        {
            if (!permissionFlag) { throw new SecurityException(TextManager.Current["securityExceptionAssertHasntBeenCalled"]); }

            permissionFlag = false;
        }

        public static bool IsTestUnitRunning()
        {
            return permissionFlag;
        }
    }
}
