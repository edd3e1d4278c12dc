/*
 * Opens a graph of stored results for one element, or warns when the element has none. ExecuteImpl
 * records usage marks chosen by the action's name, reads the element's label, and builds a
 * PondOutletStructureNodeGraphModel. When that model initializes, a busy indicator stays up while
 * a legend-enabled graph viewer is created and shown; otherwise a warning picked by the action's
 * name is displayed. The sign of the stored element ID carries meaning: its absolute value locates
 * the label, a negative value adds the overtopping-weir suffix to the title, and the signed value
 * goes unchanged to the graph model.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.EditorModel.Graphing;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms;

namespace Syrofen.StormSewerProduct.Support.Actions.Graphing
{
    public class OpenEQTGraphAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        /// <summary>
        /// The culvertID is stored as given, sign included, so negative IDs reach ExecuteImpl
        /// intact.
        /// </summary>
        public OpenEQTGraphAction(string name, IQueryApplicationState queryApplicationState, int culvertID)
            : base(name, queryApplicationState) 
        {
            ElementID = culvertID;
        }   
		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IApplicationModel application   = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            application.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
            object ownerWindow = queryApplicationState.QueryApplicationModel<IApplicationModel>().UserInterface.OwnerWindow;
            string title = queryApplicationState.QueryApplicationModel<IApplicationModel>().Description.Label;

            // Records one more mark for the three known names; any other name records nothing
            // here.
            switch (base.Name)
            {
                case "CulvertEQT":
                    project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ConduitAsCulvertEQT);
                    break;
                case "OutletStructureEQT":
                    project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.PondOutletStructureNodeEQT);
                    break;
                case "OvertoppingWeirEQT":
                    project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ConduitAsCulvertOvertoppingWeirEQT);
                    break;
            }

            // Looks up the "Label" field of domain elements; the literal 3 is passed through
            // unchanged.
            IField labelField = project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 3);
            // Math.Abs lets a negative ID such as -12 read the label of element 12.
            string culvertLabel = (string)labelField.GetValue(Math.Abs(ElementID));
            // Add a string to the graph title to distinguish it from the regular conduit outlet structure (for overtopping
            // weir EQT results).
            if (ElementID < 0) culvertLabel += " " + TextManager.Current["culvertEQTOvertoppingWeirLabel"];

            PondOutletStructureNodeGraphModel outGraphModel = new PondOutletStructureNodeGraphModel(project.NumericPresentationManager);
            // The signed ID is passed, so -12 reaches the graph model as -12; a false result sends
            // control to the warning branch.
            if (outGraphModel.InitializeGraphModel(ElementID,project.DomainDataSet,ownerWindow))
            {
                // The indicator is shown before the viewer is built, and the finally block closes
                // it even if building or showing the viewer throws.
                DelayIndicatorForm indicator = new DelayIndicatorForm(TextManager.Current["eqtwGeneratingGraph"]);
                indicator.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                FormLibrary.Show(indicator,ownerWindow);
                FormLibrary.BringToFrontAndFocus(indicator);
                try
                {
                    // The title is built from the "OutletStructureGraphTitle" text entry, filled
                    // with the results label and the element label, suffix included.
                    GenericGraphViewerFormModel graphingFormModel = new GenericGraphViewerFormModel("GenericGraphViewerFormModel",
                                                                                                    TextManager.Current["OutletStructureGraphTitle",TextManager.Current["eqtwResultsLabel"], culvertLabel], outGraphModel);
                    graphingFormModel.ShowLegend = true;
                    GenericGraphViewerForm graphingForm = new GenericGraphViewerForm(graphingFormModel);
                    FormLibrary.Show(graphingForm, ownerWindow);
                }
                finally
                {
                    indicator.Close();
                    indicator = null;
                }
            }
			else
			{
				// Each known name has its own warning text; an unrecognized name shows nothing.
				switch (base.Name)
                {
                    case "CulvertEQT":
                        MessageBoxLibrary.ShowWarning(TextManager.Current["NoCulvertResultAvailable"],title);
                        break;
                    case "OutletStructureEQT":
                        MessageBoxLibrary.ShowWarning(TextManager.Current["NoOutletStructureEQTAvailable"],title);
                        break;
                    case "OvertoppingWeirEQT":
                        MessageBoxLibrary.ShowWarning(TextManager.Current["NoOvertoppingWeirEQTResultsAvailable"],title);
                        break;
                }
            }
            // Returns true both when the graph opened and when only a warning was shown.
            return true;
        }

        /// <summary>
        /// Maps each of the three known names to its tracking GUID; any other name yields
        /// Guid.Empty.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get 
            {
                switch (base.Name)
                {
                    case "CulvertEQT":
                        return FeatureTrackingGUIDs.ConduitAsCulvertEQT;
                    case "OvertoppingWeirEQT":
                        return FeatureTrackingGUIDs.ConduitAsCulvertOvertoppingWeirEQT;
                    case "OutletStructureEQT":
                        return FeatureTrackingGUIDs.PondOutletStructureNodeEQT;
                    default:
                        return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Signed element ID; a negative value selects the overtopping-weir labelling.
        /// </summary>
        private int ElementID { get; set; }
    }
}
