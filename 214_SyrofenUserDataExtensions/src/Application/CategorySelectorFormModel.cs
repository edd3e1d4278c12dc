/*
 * Form model for choosing an element's category. Begin records the element's current category and
 * Cancel writes it back. AddCategory and SetCategory therefore change the element at once, and
 * only Cancel undoes them. The view binds to a lazily built editor model, which gets the same
 * element and the choices delegate passed to the constructor; Dispose releases that editor model.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.EditorModel;


namespace Syrofen.UserDataExtensions.Application
{
	public class CategorySelectorFormModel : SyrofenFormModel
	{
        private CategorySelectorEditorModel m_editorModelCategorySelector = null;
        private UDXElement m_element;
        private string m_stringOriginalCategory = string.Empty;
        private ChoicesDelegate m_delegateChoices;

        public CategorySelectorFormModel(IApplicationModel aapplicationModel, UDXElement aelement, ChoicesDelegate adelegateCategories)
            :base("CategorySelectorFormModel", aapplicationModel)
		{
            m_element = aelement;
            m_delegateChoices = adelegateCategories;
        }

        public override void Begin()
        {
            // This must run before any category change so that Cancel has a value to restore. If
            // Cancel came without Begin, the category would be set to the empty string the field
            // starts with.
            m_stringOriginalCategory = UDXElement.Category;

	        base.Begin();
        }

        public override void Cancel()
        {
            UDXElement.Category = m_stringOriginalCategory;

            base.Cancel();
        }

        /// <summary>
        /// Registers the new category on the current project, which must be a UDXProject or the
        /// cast throws, and then selects it for the element. Cancel restores the element's old
        /// category but does not take the added category back out of the project.
        /// </summary>
        public void AddCategory(string astringCategory)
        {
            ((UDXProject)ProjectApplicationModel.ProjectManager.CurrentProject).AddCategory(astringCategory);
            UDXElement.Category = astringCategory;
        }

        public void SetCategory(string astringCategory)
        {
            UDXElement.Category = astringCategory;
        }

        /// <summary>
        /// Performs Disposal operations on the FormModel
        /// </summary>
        public override void Dispose()
        {
            if (m_editorModelCategorySelector != null)
            {
                m_editorModelCategorySelector.Dispose();
            }

            // Cleared so that a later read of CategorySelectorEditorModel builds a fresh editor
            // model instead of returning the disposed one.
            m_editorModelCategorySelector = null;
            base.Dispose();
        }

        /// <summary>
        /// CategorySelectorEditorModel
        /// </summary> 
        /// <remarks>This read only property returns a CategorySelectorEditorModel
        /// for use with binding the view (Control or Form) to the FormModel.</remarks>
        public CategorySelectorEditorModel CategorySelectorEditorModel
        {
            get 
            {
                if (m_editorModelCategorySelector == null)
                {
                    m_editorModelCategorySelector = new CategorySelectorEditorModel(UDXElement, CategoriesDelegate);
                }

                return m_editorModelCategorySelector;
            }
        }

        #region Private methods and properties
        private UDXElement UDXElement
        {
            get
            {
                return m_element;
            }
        }

        private ChoicesDelegate CategoriesDelegate
        {
            get
            {
                return m_delegateChoices;
            }
        }
        #endregion
	}
}
