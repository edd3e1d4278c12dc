/*
 * Wraps a Bing map key editor model in the form model's lifecycle. Begin opens an edit on the
 * editor, Ok commits it, and Cancel discards it. The constructor captures the
 * "UseBentleyBingMapKey" field value before any edit starts, so that Cancel can put it back.
 * IsBentleyBingMapsKeyValid checks the active client's state and then whether a product map key
 * exists.
 */
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Application
{
    public class BackgroundLayerBingMapKeyFormModel : SyrofenFormModel 
    {
        public BackgroundLayerBingMapKeyFormModel(IApplicationModel applicationModel, BackGroundLayerInputBingMapEditorModel backgroundLayerBingMapEditorModel)
            : base("BackgroundLayerBingMapKeyFormModel", applicationModel)
        {
            this.BackgroundLayerBingMapEditorModel = backgroundLayerBingMapEditorModel;
            // Read once, at construction, before Begin has opened an edit. Cancel restores this
            // value, so it is the baseline for every cancel during the form's life.
            this.OldValue = this.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("UseBentleyBingMapKey").Value;
        }

        public override void Begin()
        {
            this.BackgroundLayerBingMapEditorModel.BeginEdit();
            base.Begin();
        }

        public override void Ok()
        {
            this.BackgroundLayerBingMapEditorModel.Commit();
            base.Ok();
        }

        public override void Cancel()
        {
            this.BackgroundLayerBingMapEditorModel.CancelEdit();
            // Cancel reopens an edit right after discarding one, which leaves the editor in edit
            // mode. The captured value is then written into that new edit.
            this.BackgroundLayerBingMapEditorModel.BeginEdit();

            this.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("UseBentleyBingMapKey").Value = this.OldValue;
            base.Cancel();
        }

        public bool IsBentleyBingMapsKeyValid()
        {
            // The checks run in order and stop at the first failure: the client must be
            // initialized, then running, then logged in. Only after all three does the result
            // depend on the product key, which must be non-null and non-empty.
            if (!this.ApplicationModel.LicensedFeatureSet.GetActiveCONNECTClient().IsInitialized)
                return false;
            bool isRunning = false;
            this.ApplicationModel.LicensedFeatureSet.GetActiveCONNECTClient().IsRunning(out isRunning);
            if (!isRunning)
                return false;
            bool isLoggedIn = false;
            this.ApplicationModel.LicensedFeatureSet.GetActiveCONNECTClient().IsLoggedIn(out isLoggedIn);
            if(!isLoggedIn)
                return false;
            return !string.IsNullOrEmpty(this.ApplicationModel.LicensedFeatureSet.GetProductBingMapKey());
        }

        public BackGroundLayerInputBingMapEditorModel BackgroundLayerBingMapEditorModel 
        { 
            get; 
            private set; 
        }

        public override string Label
        {
            get
            {
                return TextManager.Current["BingMapKeyFormTitle"];
            }
        }

        public override string HelpId
        {
            get
            {
                return "81600";
            }
        }

        /// <summary>
        /// Typed as object, so it holds whatever Value returned in the constructor, unchanged,
        /// until Cancel writes it back.
        /// </summary>
        private object OldValue
        {
            get;
            set;
        }
    }
}
