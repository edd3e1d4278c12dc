/*
 * Form model for choosing a flex table. It builds a FlexTablePickerTreeEditorModel over the
 * project manager when first read, and the chosen table is kept in SelectedFlexTable for the
 * caller to read after the form closes.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Reporting.Presentation.Forms.EditorModel;
using Syrofen.Support.User;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Reporting.Presentation.Forms.Application
{
	public class FlexTablePickerFormModel : SyrofenFormModel
	{
		private FlexTablePickerTreeEditorModel m_treeModel;
		public FlexTablePickerFormModel(IDomainApplicationModel aapplicationModel)
			: base("FlexTablePickerFormModel", aapplicationModel)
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
		/// Built on first read with three null arguments and an availability context over the
		/// project manager. Dispose nulls it, so a later read would build a new one.
		/// </summary>
		public FlexTablePickerTreeEditorModel FlexTablePickerTreeModel
		{
			get 
			{
				if(m_treeModel == null)
				{
					m_treeModel = new FlexTablePickerTreeEditorModel(DomainApplicationModel, 
						DomainApplicationModel.ProjectManager, null, 
						null, null, 					
                        new DomainElementAvailabilityContext((IDomainProjectManager)DomainApplicationModel.ProjectManager));
				}
				return m_treeModel; 
			}
		}

		public FlexTableManagerElement SelectedFlexTable
		{
			get;
			set;
		}

		#region Private Properties
	
		/// <summary>
		/// Read from the current project on each access rather than cached.
		/// </summary>
		private IDomainProject DomainProject
		{
			get
			{
				return (ApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject as IDomainProject;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return DomainProject.DomainDataSet;
			}
		}

		#endregion
	}
}
