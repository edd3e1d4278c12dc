using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET;
using Bentley.Ustn;
using Bentley.DgnPlatformNET.DgnEC;

namespace Bentley.IModelToolkit.DgnUtilities
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class IModelProvenance
    {



    }//class IModelProvenance
}//namespace Bentley.IModelToolkit.DgnUtilities
