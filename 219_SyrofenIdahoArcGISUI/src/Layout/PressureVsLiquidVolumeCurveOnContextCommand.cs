/*
 * Opens the pressure versus liquid volume curve form for one selected feature. The constructor
 * sets the caption key and marks the command as needing a project. On click, the command reads the
 * current project's selection and takes the element id of the single selected feature.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.User;

namespace Syrofen.Idaho.ArcGIS.UI.Layout
{
    [System.Runtime.InteropServices.Guid("D6FD017C-21E6-45CC-ADD2-7AD1DB70AE55")]
    [System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.PressureVsLiquidVolumeCurveOnContextCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]

    /// <summary>
    ///     Transmission Main Pressure Volume Curve command.
    /// </summary>
    public class PressureVsLiquidVolumeCurveOnContextCommand : ParentCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PressureVsLiquidVolumeCurveOnContextCommand() : base()
        {
            SetCaptionKey("PressureVolumeCurve");
            RequiresProject = true;
        }

        /// <summary>
        ///     Executed when the user presses the button associated with this
        ///     command.
        /// </summary>
        public override void OnClick()
        {
            IApplicationManager applicationManager = null;

            applicationManager = ApplicationManagerBase.GetInstance();

            IArcGISSelection arcGISSelection = applicationManager.CurrentProject.Selection;

            int selectedFeatureId = arcGISSelection.GetSingleSelectedFeature().ElementId;
            // The enum value is cast to int because ExecuteCommand takes a command number, and the
            // element id travels as the extra argument that the form receives.
            ExecuteCommand((int) SyrofenUserInterfaceCommandDefinitions.ShowPressureVsLiquidVolumeCurveForm, selectedFeatureId);
        }
    }
}
