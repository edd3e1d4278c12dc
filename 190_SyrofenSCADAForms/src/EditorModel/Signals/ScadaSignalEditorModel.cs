/*
 * Edits ScadaSignal support elements through two fields, the signal label and its data source id,
 * and lets callers ask whether any edit is still pending.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Application;


namespace Syrofen.SCADA.Forms.EditorModel.Signals
{
    public class ScadaSignalEditorModel : ScadaEditorModelBase
    {
        public ScadaSignalEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project)
            : base("ScadaSignal", (int)SupportElementType.ScadaSignal, manager, npm, channel, undomanager, project)
        { }

      /// <summary>
      /// Relies only on the base edit status, so a change to any field counts as needing an update.
      /// </summary>
      public bool HistoricalDataNeedsUpdating()
      {
         return IsEditStatusModified();
      }

        /// <summary>
        /// Both fields take their default values and get no delegates or event handlers, unlike the
        /// customized fields in other editor models.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField editField = null;

            editField = EditableSupportElementField("ScadaSignal_SignalLabel"); // Scada Signal Name
            FieldDefinitions.Add(new DomainFieldDefinition
               (this,
               editField,
               editField.Name,
               editField.DefaultValue));

            editField = EditableSupportElementField("ScadaSignal_ScadaDatasourceID"); // Scada Datasource
            FieldDefinitions.Add(new DomainFieldDefinition
               (this,
               editField,
               editField.Name,
               editField.DefaultValue));
        }
    }
}
