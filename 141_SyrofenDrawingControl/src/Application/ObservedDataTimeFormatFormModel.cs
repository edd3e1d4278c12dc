/*
 * Form model that builds an observed-data editor on the same element manager as its caller. The
 * editor starts at a list position that is fixed when the form model is constructed. The editor is
 * created on first access and disposed together with the form model.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Control.Adapting;

namespace Syrofen.Drawing.Control.Application
{
    public class ObservedDataTimeFormatFormModel : SyrofenFormModel
	{
        private ObservedDataEditorModel m_editorModelObservedData = null;
        /// <summary>
        /// Holds the value copied in the constructor; later moves of the caller's list do not
        /// change it.
        /// </summary>
        private int m_intPosition = -1;

        ObservedDataElementManager m_managerObservedData = null;

        public ObservedDataTimeFormatFormModel(IApplicationModel aapplicationModel, 
            int aintPosition, ObservedDataElementManager amanagerObservedData)
            : base("ObservedDataLoadFormModel", aapplicationModel)
        {
            m_intPosition = aintPosition;
            m_managerObservedData = amanagerObservedData;
        }

        public override void Dispose()
        {
            if (m_editorModelObservedData != null)
            {
                m_editorModelObservedData.Dispose();
            }
            base.Dispose();
        }
        public ObservedDataEditorModel ObservedDataEditorModel
        {
            get
            {
                if ((m_editorModelObservedData == null))
                {
                    m_editorModelObservedData = new ObservedDataEditorModel(ObservedDataElementManager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                    // Position is applied only here, once, when the editor is first built, so
                    // later reads return the editor's own position.
                    m_editorModelObservedData.Position = m_intPosition;
                }

                return m_editorModelObservedData;
            }
        }

        private ObservedDataElementManager ObservedDataElementManager
        {
            get { return m_managerObservedData; }
        }
	}
}
