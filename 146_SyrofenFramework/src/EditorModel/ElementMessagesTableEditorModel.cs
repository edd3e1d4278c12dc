/*
 * Shows an element's messages as a read-only table with two columns, TimeStepIndex and MessageKey,
 * each of width 15. The fields are taken from the collection field list manager, and adding,
 * editing and removing are all refused.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
    public class ElementMessagesTableEditorModel : SelectableCollectionElementTableEditorModelBase
    {
        public ElementMessagesTableEditorModel(ICollectionFieldListManager aicflm, String stringName,
            Syrofen.Framework.Manager.NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {

        }

        #region -- Setters --

        public override bool AllowNew
        {
            get { return false; }
        }
        
        public override bool AllowEdit
        {
            get { return false; }
        }
        
        public override bool AllowRemove
        {
            get { return false; }
        }

        #endregion -- Setters --

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = CollectionFieldListManager.Field("TimeStepIndex");
            // Each definition is named after its field, which is why the column setup can look the
            // definitions up by these same strings.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = CollectionFieldListManager.Field("MessageKey");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Assumes InitializeFieldDefinitions has already run; otherwise the name lookups find
            // no definitions.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeStepIndex"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MessageKey"), 15));
        }
    }
}
