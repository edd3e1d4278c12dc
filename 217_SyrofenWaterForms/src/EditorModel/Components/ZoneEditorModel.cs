/*
 * Defines the editor model for zones, whose fields are an element ID, a label and notes. The
 * constructor forwards the services, the project domain and the fixed number 53 to the base.
 * AllowEdit always reports true.
 */
#region Using directives


using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Water.Forms.Library;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control;
#endregion

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public class ZoneEditorModel : GraphicalSupportElementEditorModelBase
    {
        public ZoneEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel)
            : base("ZoneEditorModel", 53, amanager, anpm, achannel, aundomanager, aapplicationModel, aprojectDomain)
        {
        }

        /// <summary>
        /// Overrides the base setting so that zones are always editable.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IEditField editField = null;

            IField field = ModelingElementField(StandardModelingElementFieldID.ElementID);
            // The element ID starts at 0 and is not marked read-only here. Label and notes start
            // from their fields' own default values.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            editField = EditableModelingElementField(StandardModelingElementFieldID.Label);
            FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
            editField = EditableModelingElementField(StandardModelingElementFieldID.Notes);
            FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
        }
    }
}
