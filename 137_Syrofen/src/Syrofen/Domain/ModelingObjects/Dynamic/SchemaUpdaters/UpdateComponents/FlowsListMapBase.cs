/*
 * Base for collection field maps that copy a list of flow records row by row from a source element
 * into a target element. Subclasses declare their column maps in InitializeCollectionFieldMaps,
 * which the constructor calls; SetCollection then replaces the target collection with a copy of
 * the source rows.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
 
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public abstract class FlowsListMapBase : DynamicAlternatorCollectionFieldMap
    {
        protected abstract void InitializeCollectionFieldMaps();

        public FlowsListMapBase(string sourceField, string field)
            : base(sourceField, field)
        {
            // Runs during construction, before the subclass constructor body, so overrides may use
            // only what is already set by then, such as constant field names.
            InitializeCollectionFieldMaps();
        }
        
        public override void SetCollection(ICollectionFieldListManager fromCollection, IField collectionField, int toElementID)
        {
            // With zero source records nothing happens, so an existing target list is kept rather
            // than cleared.
            int recordCount = fromCollection.Count;
            if (recordCount > 0)
            {
                //Set the domain field collection
                ICollectionFieldListManager toCollection = (ICollectionFieldListManager)collectionField.GetValue(toElementID);
                // Cleared first so the copied rows replace the old ones instead of being appended.
                toCollection.Clear();

                List<IField> sourceFields = new List<IField>(MapCount);
                List<IEditField> toFields = new List<IEditField>(MapCount);

                //Get the individual collection's fields for faster access
                for (int i = 0; i < MapCount; i++)
                {
                    DynamicAlternatorFieldMap fieldMap = FieldMaps[i];
                    
                    sourceFields.Add(fromCollection.Field(fieldMap.SourceField));
                    toFields.Add((IEditField)toCollection.Field(fieldMap.Field));
                }

                // Example: 3 source records and 2 maps give 3 Add calls and 6 SetValue calls;
                // position j in both cached lists refers to the same field map.
                for (int i = 0; i < recordCount; i++)
                {
                    int newIndex = toCollection.Add();
                    for (int j = 0; j < MapCount; j++)
                    {
                        IField sourceField = sourceFields[j];
                        IEditField toField = toFields[j];

                        toField.SetValue(newIndex, sourceField.GetValue(i));
                    }
                }

                ((IEditField)collectionField).SetValue(toElementID, toCollection);
            }
        }
    }
}
