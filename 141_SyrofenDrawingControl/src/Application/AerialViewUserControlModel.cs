/*
 * Backs the aerial view docking panel. It keeps the drawing tool manager, the current graphical
 * project, a lazily created AerialViewControlModel and the attached control. Project opened,
 * changed and closed notifications first update the stored project and then ask the control to
 * reload it through UpdateProject. The control must be attached with SetControl before this
 * refresh can happen; until then the project is still stored, but nothing is redrawn.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Tools;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Application
{
    public class AerialViewUserControlModel : SyrofenDockingUserControlModel
    {
        // Member variables
        private string m_helpId = null;
        private DrawingToolManager m_drawingToolManager = null;
        private IGraphicalProject m_currentProject = null;
        private AerialViewControlModel m_aerialViewControlModel = null;
        private Syrofen.Drawing.Control.Components.AerialViewControl m_control = null;

        // Constructor
        public AerialViewUserControlModel(IDomainApplicationModel applicationModel, string helpId, DrawingToolManager drawingToolManager)
            :base("AerialViewUserControlModel",applicationModel)
        {
            m_helpId = "9001";
            m_drawingToolManager = drawingToolManager;
            // The project is cast with as, so a current project that is not an IGraphicalProject
            // leaves the field null.
            m_currentProject = applicationModel.ProjectManager.CurrentProject as IGraphicalProject;
        }

        public string HelpID
        {
            get { return m_helpId; }
        }

        public DrawingToolManager DrawingToolManager
        {
            get { return m_drawingToolManager ; }
        }

        public IGraphicalProject CurrentGraphicalProject
        {
            get { return m_currentProject ; }
        }

        public AerialViewControlModel AerialViewControlModel
        {
            get 
            {
                // The control model is created on the first read and then reused. Derived classes
                // can change what gets built by overriding NewAerialViewControlModel.
                if(m_aerialViewControlModel == null)
                    m_aerialViewControlModel = NewAerialViewControlModel();

                return m_aerialViewControlModel;
            }
        }
        

        #region Overrides
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            return null;
        }

        public override void HandleProjectChanged(ProjectEventArgs e)
        {            
            // The stored project is replaced on every change, even with null. The control is
            // refreshed only when the new project exists and is open.
            m_currentProject = e.Project as IGraphicalProject;

            if (e.Project != null && e.Project.IsOpen)
            {
                if (AerialViewControl != null)
                   AerialViewControl.UpdateProject();
            }
        }

        public override void HandleProjectClosed(ProjectEventArgs e)
        {
            // Clearing the project before UpdateProject lets the control read a null current
            // project while it refreshes.
            m_currentProject = null;
            if (AerialViewControl != null)
                AerialViewControl.UpdateProject();
        }

        public override void HandleProjectOpened(ProjectEventArgs e)
        {
            
            m_currentProject = e.Project as IGraphicalProject;
            // Unlike a project change, an opened project refreshes the control without checking
            // IsOpen.
            if (AerialViewControl != null)
                AerialViewControl.UpdateProject();
        }
        #endregion Overrides

        /// <summary>
        /// Connects the control that the project handlers refresh. Passing null detaches it and
        /// stops those refreshes.
        /// </summary>
        public void SetControl(AerialViewControl control)
        {
            m_control = control;
        }

        protected virtual AerialViewControl AerialViewControl
        {
            get { return m_control; }
        }

        protected virtual AerialViewControlModel NewAerialViewControlModel()
        {
            // The child model shares this panel's Name and domain application model.
            return new AerialViewControlModel(Name, this.DomainApplicationModel);
        }
    }
}
