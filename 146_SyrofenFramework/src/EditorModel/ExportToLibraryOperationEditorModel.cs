/*
 * Builds a one-field editor for choosing an engineering library by Guid on an
 * ExportToLibraryObject. The constructor stores the library type names and the product, then sets
 * up the field. The field's choice list is built on demand: EngineeringLibraryService is asked,
 * for each stored type name, for that product's libraries. Each library's source is shown as text,
 * and its Guid is written to the object's EngineeringLibraryGuid property.
 */
namespace Syrofen.Framework.EditorModel
{
    using System;
    using System.Collections;

    using Framework.Adapting;
    using Framework.Manager;
    using Framework.Support;
    using Domain.LibraryObjects;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    public class ExportToLibraryOperationEditorModel : SingleElementEditorModelBase
    {
        #region Private Member Variables

        private string[] m_stringEngineeringLibraryTypeNames;
        private HmiProductBeta m_product;
        #endregion

        #region Constructor
        public ExportToLibraryOperationEditorModel(string[] engineeringLibraryTypeNames, HmiProductBeta product)
            : base("ExportToLibraryOperationEditorModel", new ExportToLibraryObject())
        {
            // The type names and product are read later through EngineeringLibraryTypeNames and
            // Product, each time GetEngineeringLibraryList builds the choice list.
            m_stringEngineeringLibraryTypeNames = engineeringLibraryTypeNames;
            m_product = product;
            this.InitializeFieldDefinitions();

        }
        #endregion

        #region Private Helper Methods
        protected override string[] ElementProperties
        {
            get
            {
                // Names the wrapped element's property that the field binds to; it matches the
                // property name given to ObjectAttributeModel in InitializeFieldDefinitions.
                return new string[] { "EngineeringLibraryGuid" };
            }
        }

        public ExportToLibraryObject EngineeringLibraryObject
        {
            get
            {
                return (ExportToLibraryObject)this.Element;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // The attribute definition is not tied to a domain manager; ObjectAttributeModel reads
            // and writes the EngineeringLibraryGuid property of the element directly.
            IField field = new ObjectAttributeModel(this.NewEngineeringLibraryListAttributeDefinition(), this.Element, "EngineeringLibraryGuid");
            ChoiceFieldDefinition definition = new ChoiceFieldDefinition(this, field, field.Name);
            // Choices are DictionaryEntryEx items from GetEngineeringLibraryList, so the Key
            // (source text) is shown and the Value (library Guid) is stored; PickOnly limits
            // entries to that list.
            definition.ChoiceDisplayMember = "Key";
            definition.ChoiceValueMember = "Value";
            definition.PickOnly = true;

            definition.ChoicesDelegate = new ChoicesDelegate(this.GetEngineeringLibraryList);
            definition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["NewEngineeringLibrary"], new Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(this.DummyEditEvent))));
            this.FieldDefinitions.Add(definition);
        }

        private IAttributeDefinition NewEngineeringLibraryListAttributeDefinition()
        {
            // Typed as Guid with Guid.Empty as the default, so an element with no library chosen
            // holds Guid.Empty.
            return new DisconnectedAttributeDefinition("EngineeringLibraryGuidField",
                                                       typeof(Guid),
                                                       TextManager.Current["category_general"],
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "EngineeringLibraryGuidField",
                                                       TextManager.Current["category_general"],
                                                       null,
                                                       Guid.Empty);
        }

        private IList GetEngineeringLibraryList(IFieldDefinition afd, int id)
        {
            IList valueList = new ArrayList();
            // Libraries are gathered type by type in the order of the stored names. With two names
            // holding 2 and 3 libraries, the list has 5 entries, the first two from the first
            // name. An empty name array gives an empty list.
            foreach (string typeName in this.EngineeringLibraryTypeNames)
            {
                EngineeringLibraryCollection elCollection = EngineeringLibraryService.EngineeringLibraries(typeName, Product);

                for (int i = 0; i < elCollection.Count; i++)
                {
                    // The library Source is turned into a document specification only to get a
                    // readable label through ToString.
                    IDocumentSpecification fileReference = SyrofenDocumentSpecificationFactory.CreateAndDeserializeSupportingFilenames(elCollection[i].Source);
                    valueList.Add(new DictionaryEntryEx(fileReference.ToString(), elCollection[i].Guid, DictionaryEntryExStringType.Key));
                }
            }
            return valueList;
        }

        private void DummyEditEvent()
        {
            // Leave Empty
        }
        #endregion

        #region ExportToLibraryOperationEditorModel Properties

        private string[] EngineeringLibraryTypeNames
        {
            get { return this.m_stringEngineeringLibraryTypeNames; }
        }

        private HmiProductBeta Product
        {
            get { return this.m_product; }
        }
        #endregion
    }
}
