/*
 * Defines a COM-registered ArcGIS command that, on click, passes the ConstituentCollection
 * descriptor cast to int to the inherited ExecuteCommand; ComponentsMenu shows it at position 10.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Domain.WaterGEMS.Modeling;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("4E6D10D1-BE88-4a57-AAF4-C2AC088BF900")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ConstituentsCommand")]
    [ComVisible(true)]
    public class ConstituentsCommand : ParentCommandBase
    {
        #region Constructors

        public ConstituentsCommand()
        {
            SetBitmap("constituent");
            SetCaptionKey("AnalysisConstituents");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            // Same descriptor enum as most sibling commands, reached through the using directive
            // rather than a fully qualified name.
            ExecuteCommand((int)DomainModelCollectionDescriptor.ConstituentCollection);
        }

        #endregion
    }
}
