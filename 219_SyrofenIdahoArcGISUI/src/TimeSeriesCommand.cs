/*
 * Defines a COM-registered ArcGIS command that, on click, passes the TimeSeriesDataCollection
 * descriptor cast to int to the inherited ExecuteCommand; ComponentsMenu lists it at position 15,
 * where the last group starts.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("D3E99B2F-F130-4e36-84D7-28FFCF39C31A")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.TimeSeriesCommand")]
    [ComVisible(true)]
    public class TimeSeriesCommand : ParentCommandBase
    {
        #region Constructors

        public TimeSeriesCommand()
        {
            SetBitmap("timeseriesdata");
            SetCaptionKey("ComponentsTimeSeriesFieldData");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

        public override void OnClick()
        {
            // The descriptor comes from Support.Support.ObjectModel, the same enum
            // MinorLossCoefficientsCommand uses.
            ExecuteCommand((int)Syrofen.Support.Support.ObjectModel.DomainModelCollectionDescriptor.TimeSeriesDataCollection);
        }

        #endregion
    }
}
