using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// Form model of the windows that show one worksheet (the worksheet form and the rating,
	/// profile and cross-section windows opened from it): it holds the worksheet's editor model.
	/// </summary>
	public class FlowMasterFormModel : SyrofenFormModel
	{
		private FlowMasterElementEditorModel m_elementEditorModel;

		public FlowMasterFormModel(string name, IApplicationModel applicationModel)
			: base(name, applicationModel)
		{
		}

		public FlowMasterFormModel(string name, IApplicationModel applicationModel, FlowMasterElementEditorModel elementEditorModel)
			: base(name, applicationModel)
		{
			m_elementEditorModel = elementEditorModel;
		}

		public FlowMasterElementEditorModel ElementEditorModel
		{
			get { return m_elementEditorModel; }
			protected set { m_elementEditorModel = value; }
		}

		public UndoManager UndoManager
		{
			get { return m_elementEditorModel.UndoManager; }
		}

		/// <summary>
		/// The form model of a window opened from this one, over the same worksheet.
		/// </summary>
		public FlowMasterFormModel NewFlowMasterFormModel()
		{
			return new FlowMasterFormModel(Name, ApplicationModel, m_elementEditorModel);
		}

		/// <summary>
		/// The editor model of the worksheets of one type of the current project, on no position
		/// yet.
		/// </summary>
		protected FlowMasterElementEditorModel NewElementEditorModel(Type elementEditorModelType, WorksheetElementManager manager)
		{
			FlowMasterProject project = (FlowMasterProject)ProjectApplicationModel.ProjectManager.CurrentProject;
			return (FlowMasterElementEditorModel)elementEditorModelType.GetConstructor(new Type[] {
				typeof(string), typeof(int), typeof(IModelingElementManager), typeof(NumericPresentationManager),
				typeof(DomainElementEventChannel), typeof(UndoManager), typeof(FlowMasterProject), typeof(IApplicationModel) }).Invoke(new object[] {
				elementEditorModelType.Name, manager.SupportElementTypeID, manager, project.NumericPresentationManager,
				((DomainApplicationModel)ApplicationModel).DomainElementEventChannel, project.UndoManager, project, ApplicationModel });
		}

		protected FlowMasterProject FlowMasterProject
		{
			get { return (FlowMasterProject)ProjectApplicationModel.ProjectManager.CurrentProject; }
		}
	}
}
