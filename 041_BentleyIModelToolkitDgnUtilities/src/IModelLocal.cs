using Bentley.Ustn;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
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

    }//class IModelLocal

}//namespace Bentley.IModelToolkit.DgnUtilities
