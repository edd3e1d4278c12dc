/*
 * Opens a modal pump definition editor for a component element and returns the chosen element ID.
 * Whether efficiency is supported comes from the constructor. NPSH support is decided when the
 * action runs, based on the product the application reports. The dialog result decides whether the
 * model's selected ID or NEW_ELEMENT_ID is returned.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects.Water.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Forms.Components.Curves.PumpDefinitions;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
    public class OpenPumpDefinitionEditorAction : EditComponentActionBase
    {
        #region Constructors

        /// <summary>
        /// Turns on both efficiency and NPSH support, although ExecuteImpl sets the NPSH flag again
        /// from the product.
        /// </summary>
        public OpenPumpDefinitionEditorAction( IQueryGraphicalApplicationState queryApplicationState, int id )
            : this( queryApplicationState, true, true, id )
        {
            // do nothing
        }

        public OpenPumpDefinitionEditorAction( IQueryGraphicalApplicationState queryApplicationState, bool supportsEfficiency, bool supportsNPSH, int id )
            : base( "OpenPumpDefinitionEditorAction", queryApplicationState, id )
        {
            SupportsEfficiency = supportsEfficiency;
            SupportsNPSH = supportsNPSH;
        }

        #endregion  // Constructors

        #region Overridden ILegacyActionBase Methods

        protected override int ExecuteImpl( IQueryGraphicalApplicationState queryApplicationState )
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            int product = applicationModel.Description.HmiProduct;
            // NPSH support is reset here and then set from the product. Only CivilStormDynamic
            // turns it on; WaterGEMS, WaterCAD, Hammer and any other product value leave it false,
            // whatever the constructor received.
            SupportsNPSH = false;

            switch (product)
            {
                case (int)Syrofen.Support.Support.HmiProductRelease.WaterGEMS: 
                case (int)Syrofen.Support.Support.HmiProductRelease.WaterCAD: 
                case (int)Syrofen.Support.Support.HmiProductRelease.Hammer: 
                    break;
                case (int)Syrofen.Support.Support.HmiProductRelease.CivilStormDynamic: 
                    SupportsNPSH = true;
                    break;
            }

            // Marks feature use once before the dialog, using the pump definition GUID from
            // FeatureTrackingMark.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            PumpDefinitionEditorFormModel pmdl =
                new PumpDefinitionEditorFormModel( applicationModel, ElementId, SupportsEfficiency, SupportsNPSH );

            PumpDefinitionEditorForm pce = new PumpDefinitionEditorForm( pmdl );

            DialogResult dlg = FormLibrary.ShowDialog( pce, applicationModel.UserInterface.OwnerWindow, true );
            // A Yes result returns the ID selected in the form model; any other result returns
            // NEW_ELEMENT_ID.
            if( dlg == DialogResult.Yes )
            {
                return pmdl.SelectedElementID;
            }

            return NEW_ELEMENT_ID;
        }

        protected override System.Guid FeatureTrackingMark
        {
            get { return Syrofen.Framework.Application.FeatureTrackingGUIDs.ComponentsPumpDefinitions; }
        }

        #endregion  // Overridden ILegacyActionBase Methods

        #region IsValid

        /// <summary>
        /// SupportsEfficiency keeps its constructor value, while SupportsNPSH is overwritten on
        /// each ExecuteImpl call.
        /// </summary>
        private bool SupportsEfficiency { get; set; }
        private bool SupportsNPSH { get; set; }

        #endregion  // IsValid

    }  // OpenPumpDefinitionEditorAction
}  // namespace
