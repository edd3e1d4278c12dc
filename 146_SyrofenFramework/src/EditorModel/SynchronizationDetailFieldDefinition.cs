/*
 * Supplies the second, read-only column of the synchronization detail list. For each row position,
 * it asks a library helper for a summary of the element currently selected in the domain editor
 * model. The element id is read from the editor model on every call rather than stored, so the
 * column follows selection changes without being rebuilt. Writes are refused: SetValueAt throws,
 * and GetReadOnlyAt reports every position as read-only.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
    public class SynchronizationDetailFieldDefinition : Syrofen.Framework.Adapting.IFieldDefinition, Syrofen.Support.Support.ILabeled, Syrofen.Support.Support.INamable, Syrofen.Framework.Adapting.IPositioningFieldDefinition, Syrofen.Framework.Adapting.IFieldDefinitionEx
    {

        #region Construction

        /// <summary>
        /// Keeps the three collaborators as given. None of them is used until GetValueAt runs, so
        /// they only need to be usable by then.
        /// </summary>
        public SynchronizationDetailFieldDefinition(ISupportElementManager amanagerSupport,
                                                            IDomainElementEditorModel aeditormodelDomain,
                                                            IApplicationModel aapplicationModel)
        {
            m_managerSupport = amanagerSupport;
            m_editormodelDomain = aeditormodelDomain;
            m_applicationModel = aapplicationModel;
        }

        #endregion

        #region IFieldDefinition Implementation

        public IChoiceFieldDefinition AsChoiceFieldDefinition()
        {
            return null;
        }

        public string Notes
        {
            get { return string.Empty; }
        }

        public Syrofen.Framework.Support.CommandItemCollection ExtraEditCommands
        {
            get { return new Syrofen.Framework.Support.CommandItemCollection(); }
        }

        public object DefaultValue
        {
            get { return string.Empty; }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return FieldDataType.LongText; }
        }

        public string Category
        {
            get { return " <General>"; } // To guarantee first position.
        }

        public string Label
        {
            // The label is looked up in the current text table, using the Name string as the key.
            get { return TextManager.Current[Name]; }
        }

        public string Name
        {
            get { return "SynchronizationDetailFieldDefintiion"; }
        }

        public string ValidateAt(int aiPosition, object aobject)
        {
            return null;
        }

        public void SetValueAt(int aiPosition, object aobject)
        {
            throw new InvalidOperationException("SetValueAt not supported.");
        }

        public bool GetReadOnlyAt(int aiPosition)
        {
            return true;
        }

        /// <summary>
        /// An id below 1 means no element is selected, so every row shows "N/A" without calling
        /// into the element manager. For example, ElementId 0 at position 3 returns "N/A".
        /// </summary>
        public object GetValueAt(int aiPosition)
        {
            if (EditorModel.ElementId < 1)
            {
                return "N/A";
            }

            return GetSummaryFor(aiPosition, EditorModel.ElementId);
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Resolves the element id through the support element manager and passes the element, the
        /// row position and the application's HMI product to the library summary helper, which
        /// decides what text belongs at that position. The casts require the manager to return an
        /// ISupportElement and the product to be an HmiProductBeta; otherwise an
        /// InvalidCastException is thrown.
        /// </summary>
        private string GetSummaryFor(int aintSummaryPosition, int aintElementId)
        {
            ISupportElement element = (ISupportElement)SupportElementManager.Element(aintElementId);

            return EngineeringLibraryLibrary.GetSummaryFor(aintSummaryPosition, element, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
        }

        #endregion

        #region Private Properties

        private Syrofen.Domain.ISupportElementManager SupportElementManager
        {
            get { return m_managerSupport; }
        }

        private Syrofen.Framework.Adapting.IDomainElementEditorModel EditorModel
        {
            get { return m_editormodelDomain; }
        }

        private IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }

        #endregion

        #region Variables

        private Syrofen.Domain.ISupportElementManager m_managerSupport;
        private Syrofen.Framework.Adapting.IDomainElementEditorModel m_editormodelDomain;
        private IApplicationModel m_applicationModel;

        #endregion
    }
}
