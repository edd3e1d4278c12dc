/*
 * Edits an annotation-table field element manager in place and keeps an in-memory clone of it,
 * taken in the constructor before any edits. Cancel copies that clone back into the live manager
 * and then runs the base cancel, undoing changes made through the editor model. The editor model
 * is built on first access from the live manager, the current project's numeric presentation
 * manager and the field descriptors.
 */
using System.Collections.Generic;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
    public class CanvasAnnotationTableOptionsFormModel : SyrofenFormModel
    {
        private CanvasAnnotationTableOptionsEditorModel m_canvasAnnotationTableOptionsEditorModel;
        private ICanvasAnnotationTableFieldElementManager m_canvasAnnotationTableFieldElementManager;
        private IList<ICanvasAnnotationTableFieldDescriptor> m_listFieldDescriptors;
        /// <summary>
        /// Snapshot of the manager's state at construction; only Cancel reads it.
        /// </summary>
        private ICanvasAnnotationTableFieldElementManager m_mementoManager;  // memento in memory

        public CanvasAnnotationTableOptionsFormModel(IApplicationModel applicationModel, ICanvasAnnotationTableFieldElementManager canvasAnnotationTableFieldElementManager, IList<ICanvasAnnotationTableFieldDescriptor> listFieldDescriptors)
            : base("CanvasAnnotationTableOptionsFormModel", applicationModel)
        {
            m_canvasAnnotationTableFieldElementManager = canvasAnnotationTableFieldElementManager;
            m_listFieldDescriptors = listFieldDescriptors;

            InitializeMememto();
        }

        public override void Cancel()
        {
            // Restores the live manager object rather than replacing it, so every holder of that
            // reference sees the restored state.
            CanvasAnnotationTableFieldElementManager.CopyFrom(m_mementoManager);

            base.Cancel();
        }

        public CanvasAnnotationTableOptionsEditorModel CanvasAnnotationTableOptionsEditorModel
        {
            get
            {
                if (m_canvasAnnotationTableOptionsEditorModel == null)
                {
                    m_canvasAnnotationTableOptionsEditorModel = new CanvasAnnotationTableOptionsEditorModel(CanvasAnnotationTableFieldElementManager, NumericPresentationManager, FieldDescriptors );
                }

                return m_canvasAnnotationTableOptionsEditorModel;  
            }
        }
        
        private void InitializeMememto()
        {
            // Clone returns object, so the result is cast back to the manager interface.
            m_mementoManager = (ICanvasAnnotationTableFieldElementManager) CanvasAnnotationTableFieldElementManager.Clone();
        }
        
        private ICanvasAnnotationTableFieldElementManager CanvasAnnotationTableFieldElementManager
        {
            get{ return m_canvasAnnotationTableFieldElementManager;} 
        }

        private NumericPresentationManager NumericPresentationManager
        {
            // Assumes the application model is an IProjectApplicationModel; any other model makes
            // the cast throw InvalidCastException.
            get { return ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.NumericPresentationManager; }
        }

        private IList<ICanvasAnnotationTableFieldDescriptor> FieldDescriptors
        {
            get { return m_listFieldDescriptors; }
        }

    }
}
