using Bentley.ECObjects.Instance;

namespace Bentley.IModelToolkit.DgnUtilities
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class IModelProvenance
    {
        /// <summary>
        /// Records in the target design file that it was made from the source by the product; the host
        /// writes it, and there is none here (see Native/Module1.StandIn.cs): nothing is written and the
        /// status is -1 (0 is success).
        /// </summary>
        internal static int AddProvenance(string sourceFile, string targetFile, OPERATION_TYPE operation,
                                          string productName, string productVersion, string configuration)
        {
            Module1.SaysNoHost("no provenance is added to '" + targetFile + "'.");
            return -1;
        }
    }//class IModelProvenance
}//namespace Bentley.IModelToolkit.DgnUtilities
