/*
 * Holds an array of library type names and a product for an export-to-library form, and passes
 * them to an editor model that is built the first time ExportToLibraryOperationEditorModel is
 * read. SelectedEngineeringLibraryGuid reads through that property, so it also builds the editor
 * model if needed. Dispose releases the editor model only if one was built, then clears the field
 * before the base class disposes.
 */
using System;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Represents the form model for exporting to an engineering library.
	/// </summary>
	public class ExportToLibraryOperationEditorFormModel : SyrofenFormModel
	{
        #region Fields

        private string[] m_stringEngineeringLibraryTypeName;
        private HmiProductBeta m_product;
        private ExportToLibraryOperationEditorModel m_editorModelExportToLibrary;

        #endregion

        #region Construction

        public ExportToLibraryOperationEditorFormModel(string[] engineeringLibraryTypeName, HmiProductBeta product, IApplicationModel aapplicationModel) 
			: base("ExportToLibraryOperationEditorFormModel", aapplicationModel)
		{
            // The array reference is stored as given, and the EngineeringLibraryTypeName property
            // returns that same reference.
            m_stringEngineeringLibraryTypeName = engineeringLibraryTypeName;
            m_product = product;
        }

        #endregion

        #region SyrofenFormModel overrides

        public override void Dispose()
        {
            if (m_editorModelExportToLibrary != null)
            {
                m_editorModelExportToLibrary.Dispose();
            }

            // Clearing the field means a later property read builds a new editor model instead of
            // returning the disposed one.
            m_editorModelExportToLibrary = null;

            base.Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="ExportToLibraryOperationEditorModel"/>.
        /// </summary>
        /// <value>
        /// The <see cref="ExportToLibraryOperationEditorModel"/>.
        /// </value>
        public ExportToLibraryOperationEditorModel ExportToLibraryOperationEditorModel
        {
            get
            {
                if (m_editorModelExportToLibrary == null)
                {
                    // The model is built from the public properties, so it receives the values
                    // passed to the constructor.
                    m_editorModelExportToLibrary = new ExportToLibraryOperationEditorModel(EngineeringLibraryTypeName, Product);
                }
                return m_editorModelExportToLibrary;
            }
        }

        public Guid SelectedEngineeringLibraryGuid
        {
            get
            {
                return ExportToLibraryOperationEditorModel.EngineeringLibraryObject.EngineeringLibraryGuid;
            }
        }

        public string[] EngineeringLibraryTypeName
        {
            get { return m_stringEngineeringLibraryTypeName; }
        }

        public HmiProductBeta Product
        {
            get { return m_product; }
        }
        #endregion
    }
}
