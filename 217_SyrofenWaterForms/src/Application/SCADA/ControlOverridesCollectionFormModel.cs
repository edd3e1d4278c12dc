/*
 * Edits a control-overrides collection for one element through the generic collection editor base,
 * with graph and report features turned off. Each graph and report factory or opener throws
 * NotSupportedException, and GenericGraphViewerFormModel returns null. DoSinglePick lets the user
 * choose the controlled element for a table row from a fixed list of element type IDs. Ok and
 * Cancel set NotifyOnClose, which gates NotifySortChanged.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Drawing.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
    public class ControlOverridesCollectionFormModel : GenericCollectionEditorFormModelBase
    {
        public ControlOverridesCollectionFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID, CollectionDomainFieldDefinition acfdreporting, IFeatureManager featureManager)
            : base(name, elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
        {
            this.FeatureManager = featureManager;
        }

        public override void Ok()
        {
            // NotifyOnClose becomes true only when the collection definition is not dirty at the
            // moment Ok is pressed.
            NotifyOnClose = !this.CollectionFieldDefinition.Dirty;
            base.Ok();
        }

        public override void Cancel()
        {
            // Cancel always enables the notification.
            NotifyOnClose = true;
            base.Cancel();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override SyrofenFormModel NewGenericGraphViewerFormModel(CollectionDomainFieldDefinition afielddefinition)
        {
            throw new NotSupportedException();
        }

        public override SyrofenFormModel NewCollectionDetailedReportFormModel()
        {
            throw new NotSupportedException();
        }

        public override GenericGraphViewerFormModel NewGenericGraphViewerFormModel(string astringLabel, CollectionDomainFieldDefinition acfdData)
        {
            throw new NotSupportedException();
        }

        public override SyrofenFormModel NewCollectionDetailedReportFormModelElementInfo()
        {
            throw new NotSupportedException();
        }

        public override void OpenGraph(object aobjectParent, CollectionDomainFieldDefinition acfd, bool aboolSort)
        {
            throw new NotSupportedException();
        }

        public override void OpenGraph(object aobjectParent, CollectionDomainFieldDefinition acfd)
        {
            throw new NotSupportedException();
        }

        public override void OpenReport(object aobjectParent)
        {
            throw new NotSupportedException();
        }

        public void DoSinglePick(ITableEditorModel editorModel)
        {
            int[] allowedTypes = { 68, 72, 64, 65, 60, 61, 62, 69 };
            // Picks into the "ControlOverridesCollection_ControlledElement" field of the given
            // row, restricted to allowedTypes. The flag after the owner window is true only when
            // the platform type equals 1. The assistor is kept in SinglePickAssistor.
            this.SinglePickAssistor = new ControlOverridesSinglePickAssistor(this.FeatureManager, this.DomainDataSet, editorModel as IDomainElementEditorModel, "ControlOverridesCollection_ControlledElement", allowedTypes, true, ApplicationModel.UserInterface.OwnerWindow, FeatureManager.PlatformType == (PlatformType)1, -1, ApplicationModel.ApplicationEventChannel);
            this.SinglePickAssistor.DoSinglePick();
        }

        public void NotifySortChanged()
        {
            // NotifyOnClose starts false, so nothing is sent until Ok or Cancel has enabled it.
            if (NotifyOnClose == false)
            {
                return;
            }

            int hmiCollFieldID = this.CollectionFieldDefinition.GetAttribute().Id;
            HmIDCollection changedFields = new HmIDCollection(new int[] { hmiCollFieldID });
            HmIDCollection rowIDs = new HmIDCollection(new int[] { this.DomainElementId });
            // Sends the value 5 as the first argument, this element's ID as the only row, and the
            // collection field's attribute ID as the only changed field.
            DomainApplicationModel.ModelingElementEventChannel.NotifyElementsModified(5, rowIDs, changedFields, this.AssociatedProject as IDomainProject);
        }

        public override SyrofenFormModel GenericGraphViewerFormModel
        {
            get
            {
                return null;
            }
        }

        public IFeatureManager FeatureManager { get; private set; }

        public override string HelpId
        {
            get
            {
                return "80054";
            }
        }

        private ControlOverridesSinglePickAssistor SinglePickAssistor { get; set; }

        /// <summary>
        /// Resolved from the current project on every access, not cached.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get
            {
                IDomainProject project = this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
                return project.DomainDataSet;
            }
        }

        private bool NotifyOnClose { get; set; }
    }
}
