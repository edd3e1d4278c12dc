/*
 * Builds a one-field editor over an element's DomainElementTypeId property, with a pick-only
 * choice list built from a held collection of type ids. The constructor stores the id collection
 * and then registers the choice field. The field's choices delegate reads the collection each time
 * it is asked and turns each id into a translated label paired with the id itself. The display
 * therefore shows the label while the stored value is the id, and replacing DomainElementTypeIDs
 * changes later choice lists without rebuilding the field.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Editor model for selecting a domain element type for a query.
    /// </summary>
    public class QueryDomainElementTypeSelectorEditorModel : SingleElementEditorModelBase
    {
        #region Constructors (1)

        /// <summary>
        /// QueryDomainElementTypeSelectorEditorModel constructor
        /// </summary>
        /// <param name="aoElement">object element</param>
        /// <param name="domainElementTypeIDs">List of domainElementTypeIds</param>
        public QueryDomainElementTypeSelectorEditorModel(object aoElement, HmIDCollection domainElementTypeIDs)
            : base("QueryDomainElementTypeSelectorEditorModel", aoElement)
        {
            m_domainElementTypeIDs = domainElementTypeIDs;
            // The overridable InitializeFieldDefinitions is empty, so the single choice field is
            // registered here instead, once per instance, after the id collection has been stored.
            InitializeFieldDefinitionsImpl();
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets or sets the collection of DomainElementTypeIDs for selection.
        /// </summary>
        public HmIDCollection DomainElementTypeIDs
        {
            get { return m_domainElementTypeIDs; }
            set { m_domainElementTypeIDs = value; }
        }
        #endregion Properties

        #region Methods (5)

        // Protected Methods (3) 

        /// <summary>
        /// Initializes all the field definitions as needed.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
        }

        /// <summary>
        /// implementation of InitializeFieldDefinitions
        /// </summary>
        protected void InitializeFieldDefinitionsImpl()
        {
            // DomainObjectType
            IAttributeDefinition elementTypeIndexAd = new DisconnectedAttributeDefinition("DomainElementTypeId", typeof(int),
                null, Unit.None, ChoiceValidaterFactory.Current.None(), "domainElementTypeId", null, null, 0);

            IField fieldDETI = new ObjectAttributeModel(elementTypeIndexAd, Element, "DomainElementTypeId");
            ChoiceFieldDefinition fieldDefinitionDETI = new ChoiceFieldDefinition(this, fieldDETI, fieldDETI.Name);
            // Each choice is a DictionaryEntryEx built in GetElementTypeNames; its key is the
            // shown label and its value is the type id written back to the element.
            fieldDefinitionDETI.ChoiceDisplayMember = "Key";
            fieldDefinitionDETI.ChoiceValueMember= "Value";
            fieldDefinitionDETI.PickOnly = true;
            // The delegate is called on demand rather than once here, so the list always reflects
            // the collection held at that moment.
            fieldDefinitionDETI.ChoicesDelegate = GetElementTypeNames;
            FieldDefinitions.Add(fieldDefinitionDETI);
        }
        // Private Methods (2) 

        /// <summary>
        /// Elements to notify about.
        /// </summary>
        protected override string[] ElementProperties
        {
            // Names the single element property this model reports changes for, matching the
            // property the choice field above reads and writes.
            get { return new string[] { "DomainElementTypeId" }; }
        }

        private IList GetElementTypeNames(IFieldDefinition afd, int id)
        {
            IList list = new ArrayList(DomainElementTypeIDs.Count);

            for (int i = 0; i < DomainElementTypeIDs.Count; i++)
            {
                string label = string.Empty;

                // Positive ids map to domain element type names; zero and negative ids map to
                // support element type names looked up by absolute value, e.g. 7 yields the domain
                // name for 7 while -7 yields the support name for 7.
                if(DomainElementTypeIDs[i] > 0)
                {
                    label = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(System.Math.Abs(DomainElementTypeIDs[i]))];
                }
                else
                {
                    label = TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(System.Math.Abs(DomainElementTypeIDs[i]))];
                }
                // The entry keeps the signed original id rather than its absolute value, so the
                // sign survives as the chosen value.
                list.Add(new DictionaryEntryEx(label, DomainElementTypeIDs[i], DictionaryEntryExStringType.Key));
            }

            return list;
        }
        #endregion Methods

        #region Fields (1)
        private HmIDCollection m_domainElementTypeIDs;
        #endregion Fields
    }
}
