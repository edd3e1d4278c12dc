/*
 * Backs the named view docking panel. It lazily creates the tree editor model over the project
 * manager, keeps whichever property-grid editor model the caller last set as the active selection,
 * and builds property-grid models for tree nodes. A project change event refreshes the tree only
 * when the new project is open. Selection changes are passed on to the domain selection event
 * channel.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Drawing.Control.Adapting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Control.Application
{
	public class NamedViewManagerUserControlModel: SyrofenDockingUserControlModel
	{
		#region Member Variables

		private NamedViewTreeEditorModel m_treeEditorModelNamedView = null;
		private IPropertyGridEditorModel m_editorModelNamedView = null;
        private IFeatureManager m_featureManager = null;

		#endregion

		#region constructor, dispose

		public NamedViewManagerUserControlModel(
			IDomainApplicationModel aapplicationModelDomain,
			IFeatureManager afeatureManager)
			: base("NamedViewManagerUserControlModel", aapplicationModelDomain)
		{
            m_featureManager = afeatureManager;
		}

		/// <summary>
		/// Does nothing when no project is open; otherwise it casts the current project to
		/// ProjectBase and marks it as changed.
		/// </summary>
		public void MakeDirty()
		{
			if (DomainApplicationModel.ProjectManager.CurrentProject != null)
			{
				((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
			}
		}


		/// <summary>
		/// Returns null when no project is open. When there is no current numeric presentation
		/// manager, it passes a newly constructed one, so the grid model always gets one.
		/// </summary>
		public NamedViewElementPropertyGridEditorModel NewNamedViewElementPropertyGridEditorModel(NamedViewTreeNodeModelBase nodeModel)
		{
            if (DomainApplicationModel.ProjectManager.CurrentProject == null)
                return null;

            if (CurrentNumericPresentationManager == null)
                return new NamedViewElementPropertyGridEditorModel(nodeModel.NamedViewElementManager, new NumericPresentationManager(), nodeModel.NamedViewElement.Id);

            return new NamedViewElementPropertyGridEditorModel(nodeModel.NamedViewElementManager, CurrentNumericPresentationManager, nodeModel.NamedViewElement.Id);
		}

		public override void Ok()
		{
			base.Ok();
		}

		/// <summary>
		/// Only the tree editor model is disposed here; the active property-grid editor model is
		/// set from outside and is left to its owner.
		/// </summary>
		public override void Dispose()
		{
			if (m_treeEditorModelNamedView != null)
				m_treeEditorModelNamedView.Dispose();
			m_treeEditorModelNamedView = null;
			base.Dispose();
		}

		#endregion

		#region properties

		/// <summary>
		/// Replaces the stored model without disposing the previous one;
		/// GetActiveSelectionEditorModel returns it as it is, possibly null.
		/// </summary>
		public void SetActiveSelectionEditorModel(IPropertyGridEditorModel aeditorModelNamedView)
		{
			m_editorModelNamedView = aeditorModelNamedView;
		}

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return m_editorModelNamedView;
		}

        public IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
            set { m_featureManager = value; }
        }

        public NamedViewTreeEditorModel NamedViewTreeEditorModel
        {
            get
            {
                // Built on first read with the current project manager, and cached until Dispose.
                if (m_treeEditorModelNamedView == null)
                    m_treeEditorModelNamedView = new NamedViewTreeEditorModel(null, DomainApplicationModel.ProjectManager);
                return m_treeEditorModelNamedView;
            }
        }

        public IDomainProject DomainProject
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface.OwnerWindow; }
        }

        #endregion

        #region Events

	    public override void HandleProjectOpened(ProjectEventArgs e)
	    {}

	    /// <summary>
	    /// Skips null or closed projects; the opened and closed handlers do nothing.
	    /// </summary>
	    public override void HandleProjectChanged(ProjectEventArgs e)
	    {
	        if (e.Project != null
                && e.Project.IsOpen)
	            RefreshEditorModel();
	    }

	    public override void HandleProjectClosed(ProjectEventArgs e)
	    {
	    }
		#endregion

		/// <summary>
		/// Goes through the lazy property, so a refresh before any tree access creates the tree
		/// model first.
		/// </summary>
		private void RefreshEditorModel()
		{
            NamedViewTreeEditorModel.RefreshTreeNodes();
		}

        #region stub methods to preserve the drawing control in the Platform.

        /// <summary>
        /// Always returns null without running the element.
        /// </summary>
        public HmIDCollection ExecuteNamedView(NamedViewElement aelement, IMessageHandler ahandler)
        {
            return null;
        }

        #endregion

        #region Selection

        public void NotifySelectionChanged(SelectionSetItemCollection aselectionSetItems)
        {
            DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(aselectionSetItems);
        }

        #endregion
    }

}
