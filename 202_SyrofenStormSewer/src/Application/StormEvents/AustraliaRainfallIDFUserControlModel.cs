/*
 * Supplies the IDF table user control with Australian rainfall table data by overriding the base
 * model's factory methods. NewIDFCollectionFieldListManager builds an
 * AustralianIDFCollectionFieldListManager for the active storm event group and loads it, saving
 * the group's StormEventsCollection field value beforehand and writing it back afterwards.
 * NewIDFTableEditorModel wraps a freshly built and loaded manager in a table editor model.
 * NewNullIDFTableEditorModel wraps a plain IDF table manager that is never loaded.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.StormEvents
{
    public class AustraliaRainfallIDFUserControlModel : IDFTableUserControlModel
    {
        public AustraliaRainfallIDFUserControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel)
            : base(aapplicationModel, messageHandler, formModel)  { }

        /// <summary>
        /// Override because AustraliaRainfallIDFUserControlModel uses AustralianIDFCollectionFieldListManager, whereas IDFTableUserControlModel
        /// uses IDFCollectionFieldListManager.
        /// </summary>
        protected override ICollectionFieldListManager NewIDFCollectionFieldListManager()
        {
            // Built for the active group ID with the current project's numeric presentation and
            // undo managers; no data is read into it until Load runs below.
            AustralianIDFCollectionFieldListManager am = new AustralianIDFCollectionFieldListManager(IDFStormEventTreeNodeType.AustralianRainfall, "AustralianIDFCollectionFieldListManager", DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ActiveStormEventGroupID, MessageHandler, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);

            // §§Hack - call load on columns because altered ActiveIDFCollection, generates dummy column in ElementEditorModel.
            ISupportElementManager supportElementManagerStormEvents = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IField supportElementFieldStormEvents = supportElementManagerStormEvents.SupportElementField("StormEventsCollection");
            // Captures the group's current collection value before Load runs, so that the same
            // object can be written back to the field after loading.
            ICollectionFieldListManager clickcm =  (ICollectionFieldListManager)supportElementFieldStormEvents.GetValue(ActiveStormEventGroupID);

            am.Load(ActiveStormEventGroupID);
            // The write-back happens only for a positive group ID; with an ID of zero or below,
            // the field keeps whatever value Load left in it.
            if (ActiveStormEventGroupID > 0)
                ((IEditField)supportElementFieldStormEvents).SetValue(ActiveStormEventGroupID, clickcm);

            return am;
        }

        /// <summary>
        /// Override because AustraliaRainfallIDFUserControlModel uses AustralianIDFCollectionFieldListManager, whereas IDFTableUserControlModel
        /// uses IDFCollectionFieldListManager.
        /// </summary>
        protected override IDFTableEditorModel NewIDFTableEditorModel()
        {
            // Each call builds and loads a new Australian manager through the override above, so
            // no manager instance is shared between editor models.
            return new IDFTableEditorModel(NewIDFCollectionFieldListManager(), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, true);
        }

        protected override IDFTableEditorModel NewNullIDFTableEditorModel()
        {
            // Unlike the Australian manager, this plain IdfTable manager is handed to the editor
            // model without calling Load, so the table editor gets an unloaded collection for the
            // active group.
            IDFCollectionFieldListManager clickm = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "IDFTable", DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ActiveStormEventGroupID, MessageHandler, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);

            ISupportElementManager supportElementManagerStormEvents = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IField supportElementFieldStormEvents = supportElementManagerStormEvents.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager clickcm = (ICollectionFieldListManager)supportElementFieldStormEvents.GetValue(ActiveStormEventGroupID);

            return new IDFTableEditorModel(clickm, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, true);
        }
    }
}
