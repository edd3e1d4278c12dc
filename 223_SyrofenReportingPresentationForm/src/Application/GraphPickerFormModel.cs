/*
 * Form model for choosing a graph. On first read it builds a CustomReportGraphTreeEditorModel over
 * the current project's graph manager and the project manager. The choice is kept in
 * SelectedGraphElement, and Dispose releases the tree.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Reporting.Presentation.Forms.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;

namespace Syrofen.Reporting.Presentation.Forms.Application
{
	public class GraphPickerFormModel : SyrofenFormModel
	{
		private CustomReportGraphTreeEditorModel m_treeModel;
		public GraphPickerFormModel(IApplicationModel applicationModel)
			: base("GraphPickerFormModel", applicationModel)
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
		/// The tree keeps the graph manager that was current when it was built, even though
		/// GraphManager reads the current project on every access.
		/// </summary>
		public CustomReportGraphTreeEditorModel GraphTreeModel
		{
			get 
			{
				if(m_treeModel == null)
				{
					m_treeModel = new CustomReportGraphTreeEditorModel(null,
						this.GraphManager, this.DomainApplicationModel.ProjectManager);
				}
				return m_treeModel; 
			}
		}

		public GraphElement SelectedGraphElement
		{
			get;
			set;
		}

		#region Private Properties
		private GraphElementManager GraphManager
		{
			get
			{
				return ((ProjectBase)this.DomainApplicationModel.ProjectManager.CurrentProject).GraphElementManager;
			}
		}

		#endregion
	}
}
