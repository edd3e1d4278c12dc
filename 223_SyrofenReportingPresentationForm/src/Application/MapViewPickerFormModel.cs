/*
 * Form model for choosing a map view. On first read it builds a
 * CustomReportNamedViewTreeEditorModel over the current project's named view manager. The choice
 * is kept in SelectedNamedView, and Dispose releases the tree.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Reporting.Presentation.Forms.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;

namespace Syrofen.Reporting.Presentation.Forms.Application
{
	public class MapViewPickerFormModel : SyrofenFormModel
	{
		private CustomReportNamedViewTreeEditorModel m_treeModel;
		public MapViewPickerFormModel(IApplicationModel applicationModel)
			: base("MapViewPickerFormModel", applicationModel)
		{
		}

		public override void Dispose()
		{
			if(m_treeModel != null)
			{
				m_treeModel.Dispose();
			}
			m_treeModel = null;
			base.Dispose();
		}
			
		/// <summary>
		/// The tree keeps the named view manager that was current when it was built;
		/// NamedViewsManager reads the current project on every access.
		/// </summary>
		public CustomReportNamedViewTreeEditorModel MapViewTreeModel
		{
			get 
			{
				if(m_treeModel == null)
				{
					m_treeModel = new CustomReportNamedViewTreeEditorModel(null,
						this.NamedViewsManager);
				}
				return m_treeModel; 
			}
		}

		public NamedViewElement SelectedNamedView
		{
			get;
			set;
		}


		#region Private Properties
		private NamedViewsElementManager NamedViewsManager
		{
			get
			{
				return ((DomainProjectBase)this.DomainApplicationModel.ProjectManager.CurrentProject).ProjectNamedViewManager;
			}
		}
		#endregion
	}
}
