using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;

namespace Bentley.IModelToolkit.DgnUtilities
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    internal class IModelLocal
    {
        /// <summary>
        /// Opens the design file (an i-model) in the host and answers its native handle; there is no
        /// host here (see Native/Module1.StandIn.cs), so no file is opened and the answer is null.
        /// </summary>
        internal static unsafe DgnFile* OpenDgn(string fileName)
        {
            Module1.SaysNoHost("the design file '" + fileName + "' is not opened.");
            return null;
        }
    }//class IModelLocal

}//namespace Bentley.IModelToolkit.DgnUtilities
