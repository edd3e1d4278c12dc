/*
 * Base form for FlowMaster editing windows; it ties each form to a project explorer tree node and
 * an element id. The constructor casts the form model to FlowMasterFormModel and opens an HtmlHelp
 * document from the model's help file. InitializeEvents and DisposeEvents subscribe and
 * unsubscribe HandleElementsChanged on the element editor model's event channel. That handler
 * closes the form when its element is deleted from the project shown at the root of the node's
 * explorer path. Warnings are suppressed while a test unit is running.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.ProjectExplorer;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Application;


namespace Syrofen.FlowMaster.Forms
{
	#region InitializationState Summary

	/// <summary>
	/// Initialization information that is shared by all FlowMaster forms
	/// </summary>
	internal class InitializationState
	{
		public bool m_ProjectExplorerFirstTime = true;
		public bool m_EnggLibraryExplorerFirstTime = true;
		public bool m_ControlsDocked = false;
	}

	#endregion


	#region FlowMasterForm Summary
	
	public class FlowMasterForm : SyrofenForm
	{
        #region "Class attributes"

		private ITreeNodeModel             m_ProjectExplorerTreeNodeModel;
		private HtmlHelp                   m_HelpDocument;
		/// <summary>
		/// A value of -1 means no element is bound, which makes the form close on any deletion in
		/// its project.
		/// </summary>
		protected int                      m_ElementID = -1;
		protected FlowMasterFormModel      m_formModel = null;

		#endregion


		#region "Constructors"

		/// <summary>
		/// The explicit cast throws InvalidCastException if amodel is not a FlowMasterFormModel.
		/// </summary>
		public FlowMasterForm(SyrofenFormModel amodel, ITreeNodeModel nodeModel) : base(amodel)
		{
			InitializeComponent();
			
			m_formModel = (FlowMasterFormModel)amodel;
			m_HelpDocument = new HtmlHelp(m_formModel.HelpFile);
			
			m_ProjectExplorerTreeNodeModel = nodeModel;
            
		}

		/// <summary>
		/// Designer needs this.
		/// </summary>
		public FlowMasterForm()
		{
		}

        #endregion

        public override void ShowWarning(string astringMessage)
        {
            if (!TestUnitPermission.IsTestUnitRunning())
                base.ShowWarning(astringMessage);
        }

        public ITreeNodeModel ProjectExplorerTreeNodeModel
        {
            get { return m_ProjectExplorerTreeNodeModel; }
        }

        /// <summary>
        /// The as cast yields null for other model types, which the event methods check before
        /// subscribing.
        /// </summary>
        public FlowMasterFormModel FlowMasterFormModel
        {
            get { return FormModel as FlowMasterFormModel;  }
        }

        protected override void InitializeEvents()
        {
            if (FlowMasterFormModel != null)
                FlowMasterFormModel.ElementEditorModel.EventChannel.ElementsChanged
                    += new DomainElementsChangeHandler(HandleElementsChanged);
        }

        protected override void DisposeEvents()
        {
            if (FlowMasterFormModel != null)
                FlowMasterFormModel.ElementEditorModel.EventChannel.ElementsChanged
                    -= new DomainElementsChangeHandler(HandleElementsChanged);
        }

		protected override void LockDownForm(bool aenabled)
		{
		}

		protected HtmlHelp HelpDocument
		{
			get { return m_HelpDocument; }
		}

		#region Generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(292, 266);
			Name = "FlowMasterForm";
		}

		#endregion

		/// <summary>
		/// ParentForm must be a FlowMasterParentForm, and the first entry of the node path must be
		/// a project node. Only removals are handled. For example, with m_ElementID 12, deleting
		/// ids 5 and 12 closes the form, while deleting only 5 leaves it open.
		/// </summary>
		private void HandleElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			if (e.ElementChangeType == ElementChangeType.ElementsRemoved)
			{
                ITreeNodeModel[] path = ((FlowMasterParentForm)ParentForm).FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.GetNodeModelPath(
					m_ProjectExplorerTreeNodeModel);

				if(path.Length>0)
				{
					IProject project = ((FlowMasterParentForm)ParentForm).FlowMasterParentFormModel.CurrentProject;

                    if (project == ((ProjectExplorerTreeProjectNodeModel)path[0]).Project)
                    {
						// Every deleted id is compared. A form whose m_ElementID is still
						// -1 closes on any deletion in its own project.
						if (e.ElementIds.Contains(m_ElementID) || m_ElementID == -1)
							Close();
                    }
				}
			}
		
		}
	}
	
	#endregion
}
