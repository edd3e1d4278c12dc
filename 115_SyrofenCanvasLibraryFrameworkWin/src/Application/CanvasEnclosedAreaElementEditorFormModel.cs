/*
 * Holds the enclosed-area element being edited and hands out an editor model for it that is
 * created on first use and disposed with this form model. The element is fixed at construction;
 * NewEditorModel is virtual so a subclass can supply another editor model.
 */
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
    public class CanvasEnclosedAreaElementEditorFormModel : SyrofenFormModel
    {
        #region Class Data

        private CanvasEnclosedAreaElement m_element;
        private CanvasEnclosedAreaElementEditorModel m_editorModel;

        #endregion

        public CanvasEnclosedAreaElementEditorFormModel(IApplicationModel applicationModel, CanvasEnclosedAreaElement element) : base("CanvasEnclosedAreaElementEditorFormModel", applicationModel)
        {
            m_element = element;
        }

        public CanvasEnclosedAreaElement Element
        {
            get { return m_element; }
        }

        public CanvasEnclosedAreaElementEditorModel EditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    m_editorModel = NewEditorModel();
                }
                return m_editorModel;
            }
        }

        /// <summary>
        /// Disposes the editor model only if it was ever created, then clears the field so a later
        /// EditorModel call would build a new one.
        /// </summary>
        public override void Dispose()
        {
            if (m_editorModel != null)
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;

            base.Dispose();
        }

        #region Virtual Methods

        /// <summary>
        /// Pairs the element with the current numeric presentation manager.
        /// </summary>
        protected virtual CanvasEnclosedAreaElementEditorModel NewEditorModel()
        {
            return new CanvasEnclosedAreaElementEditorModel(CurrentNumericPresentationManager, Element);
        }
        #endregion
    }
}
