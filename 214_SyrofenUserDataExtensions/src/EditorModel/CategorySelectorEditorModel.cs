/*
 * Builds an editor model for a single UDX element that exposes one editable choice field bound to
 * the element's category. The caller supplies the delegate that produces the category choices. The
 * constructor stores that delegate and then builds the field definition itself. The overridden
 * InitializeFieldDefinitions hook is left empty, so the category field is defined only on the
 * constructor path.
 */
using Syrofen.Framework.Adapting;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Framework.Manager;
using Syrofen.UserDataExtensions.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.UserDataExtensions.EditorModel
{
	/// <summary>
	/// Summary description for CategorySelectorEditorModel.
	/// </summary>
    public class CategorySelectorEditorModel : SingleElementEditorModelBase
    {
        private ChoicesDelegate m_delegateCategories;

        #region Constructors
        public CategorySelectorEditorModel(UDXElement aelement, ChoicesDelegate adelegateCategories)
            : base("CategorySelectorEditorModel", aelement)
        {
            // This must come before the next call, because InitializeFieldDefinitionsImpl reads
            // CategoriesDelegate when it builds the choice definition. If the order were swapped,
            // the field would get a null choice source.
            m_delegateCategories = adelegateCategories;
            InitializeFieldDefinitionsImpl();
        }
        #endregion // Constructors

        #region Overrides

        /// <summary>
        /// Left empty on purpose; the category field is built in InitializeFieldDefinitionsImpl,
        /// which the constructor calls once the choices delegate is stored.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {

        }

        protected override string[] ElementProperties
        {
            get
            {
                string[] astrProperties = { FieldNames.Category };
                return astrProperties;
            }
        }

        #endregion // Overrides

        #region Accessors

        private ChoicesDelegate CategoriesDelegate
        {
            get { return m_delegateCategories; }
        }

        #endregion // Accessors

        protected void InitializeFieldDefinitionsImpl()
        {

            // category field
            IAttributeDefinition ad = new DisconnectedAttributeDefinition(FieldNames.CategoryFieldName,
              typeof(string),
              null,
              Unit.None,
              null,
              FieldNames.CategoryFieldName,
              null,
              null, string.Empty);
            // The attribute model is tied to the category property of the element being edited,
            // and the attribute definition above gives it a string type.
            IField categoryField = new CategorySelectorAttributeModel(ad, (UDXElement)Element, typeof(UDXElement),
                FieldNames.Category);
            IChoiceFieldDefinition fd = new ChoiceFieldDefinition(this, categoryField, categoryField.Name);
            ((ChoiceFieldDefinition)fd).PickOnly = false;
            ((ChoiceFieldDefinition)fd).ChoicesDelegate = CategoriesDelegate;
            // The definition just added is reached again through the last index to set which
            // member of each choice item is displayed and which is stored.
            FieldDefinitions.Add(fd);
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
        }

    }
}
