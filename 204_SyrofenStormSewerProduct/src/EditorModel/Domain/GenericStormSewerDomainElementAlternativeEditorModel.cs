using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    /// <summary>
    /// A table editor model for domain elements whose FieldCollection holds the alternative fields of every alternative type
    /// (regardless of the active product filter) for the element type being edited.
    /// Each alternative field is also registered in the AlternativeFieldMap, keyed by the field name and the name of its alternative type,
    /// so that the base <see cref="GenericStormSewerDomainElementTableEditorModel"/> can resolve the actual field for an alternative.
    /// On commit, each alternative field is pointed at the active alternative of its alternative type.
    /// </summary>
    public class GenericStormSewerDomainElementAlternativeEditorModel : GenericStormSewerDomainElementTableEditorModel
    {
        #region Variables

        private Syrofen.Support.Support.FieldCollection m_fields;

        #endregion Variables

        #region Constructors

        public GenericStormSewerDomainElementAlternativeEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project, Syrofen.Drawing.Domain.IGraphicalParentFormUIModel parentFormUIModel, ModelingElementEventChannel modelingElementEventChannel, ScenarioEventChannel scenarioEventChannel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, project, parentFormUIModel, modelingElementEventChannel, scenarioEventChannel)
        {          
        }

        public override  int Commit()
        {
            // Only domain field definitions whose attribute is an alternative field are
            // redirected; all other definitions pass through unchanged.
            foreach (Syrofen.Framework.Adapting.IFieldDefinition fieldDefinition in FieldDefinitions)
            {
                if (fieldDefinition is Syrofen.Framework.Adapting.DomainFieldDefinition)
                {
                    Syrofen.Support.Support.IField field = ((Syrofen.Framework.Adapting.DomainFieldDefinition)fieldDefinition).GetAttribute();
                    if (field is IAlternativeField)
                    {
                        ((IAlternativeField)field).ActiveAlternativeID = this.GetActiveAlternativeID((field as IAlternativeField).AlternativeType.Name);
                    }
                }
            }

            // Active alternative IDs are set before the base commit so that values are written to
            // the alternative active at commit time, not the one bound when the fields were
            // gathered.
            return base.Commit();
        }

        protected override Syrofen.Support.Support.FieldCollection FieldCollection
        {
            get
            {   //This is the meat of what is happening here.  This object will contain the alternative fields (for subalternatives).  This also gets the
                //AlternativeFieldMap var set properly so that the GenericStormSewerDomainElementTableEditorModel can retrieve the only alternative field
                //that is in the FieldCollection and then uses the AlternativeFieldMap to retrieve the actual field (for a subalternative).
                if (m_fields == null)
                {
                    // The filter is global state on the data set type, so it is saved here and put
                    // back in the finally block, even if gathering the fields throws.
                    string productFilter = this.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter;
                    try
                    {
                        // With a null filter, AlternativeTypes() below returns the alternative
                        // types of every product, not only the active one.
                        this.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = null;//we want ALL product alternatives

                        IDomainDataSetType dataSetType = Manager.DomainDataSet.DomainDataSetType();
                        AlternativeTypeCollection alternativeTypes = dataSetType.AlternativeTypes();
                        m_fields = new Syrofen.Support.Support.FieldCollection();
                        
                        for (int i = 0; i < alternativeTypes.Count; i++)                    
                        {
                            // Each alternative type contributes the fields for this element type,
                            // bound to that type's currently active alternative.
                            m_fields.AddRange(Manager.DomainDataSet.FieldManager.AlternativeFields(alternativeTypes[i].Id, ElementTypeID, GetActiveAlternativeID(alternativeTypes[i].Name)));
                        }
                        
                        for (int i = 0; i < m_fields.Count; i++)
                        {
                            // The key pairs the field name with its alternative type name, because
                            // two alternative types can hold fields with the same name.
                            KeyValuePair<string, string> key = new KeyValuePair<string, string>(m_fields[i].Name, ((IAlternativeField)m_fields[i]).AlternativeType.Name);
                            // A duplicate key keeps the field already in the map, so Add never
                            // throws here.
                            if (!AlternativeFieldMap.ContainsKey(key))  //The map may already hold entries from an earlier edit of the same alternative type in a different element.
                            {
                                AlternativeFieldMap.Add(key, (IAlternativeField)m_fields[i]);//we encapsulate all of the alternative field into this one...
                            }
                        }
                    }
                    finally
                    {
                        this.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = productFilter;//reset this back
                    }
                }
                return m_fields;
            }
        }

        protected override Syrofen.Support.Support.FieldCollection ResultFields
        {
            get 
            {   //This is an empty collection because no result fields are needed here.
                // A new empty collection is returned on every read, so callers never share or
                // mutate a cached result list.
                return new Syrofen.Support.Support.FieldCollection(); 
            }        
        }

        #endregion Constructors
    }
}
