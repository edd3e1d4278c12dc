/*
 * Table editor model for a collection with one GISID column. InitializeFieldDefinitions wraps the
 * collection's "GISID" field in a DomainFieldDefinition. The column then finds that definition by
 * name, so the field must be defined before the columns are.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    public class GISIDCollectionTableEditorModel : CollectionElementTableEditorModelBase
    {
        public GISIDCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, 
            NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {

        }

        protected override void InitializeFieldDefinitions()
        {
            IField ifGISID = CollectionFieldListManager.Field("GISID");
            FieldDefinitions.Add(new DomainFieldDefinition(this, ifGISID, ifGISID.Name, String.Empty));
        }

        protected override void InitializeColumnDefinitions()
        {
            // The column is 15 units wide. The lookup by name relies on the "GISID" definition
            // already having been added.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(
                "GISID"), 15));
        }
    }
}
