#region

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.UserControls.Components.LogicalControls;

#endregion

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	/// <summary>
	/// Editor model for a control set list.
	/// </summary>
	public class ControlSetEditorFormModel : SyrofenFormModel
	{
		#region Fields

		private ControlSetTableEditorModel m_controlSetEditorModel;

		#endregion

		#region Constructors & Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlSetEditorFormModel"/> class.
		/// </summary>
		public ControlSetEditorFormModel(IApplicationModel applicationModel, 
										  IDomainProject project,
		                                  HmIDCollection filteredIDs)
			: base("ControlSetEditorFormModel", applicationModel)
		{
			Project = project;
			HasFilteredControlIDs = filteredIDs != null;
			// A null ID list means the manager shows every control set; HasFilteredControlIDs
			// records which of the two cases applies.
			ControlSetManager = new ControlSetElementManager(
				CurrentNumericPresentationManager, Project.DomainDataSet, filteredIDs);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Commits the specified editor model to the domain.
		/// </summary>
		public void Commit( )
		{
			// Column widths are saved before the dirty check, so they persist even when no data
			// changed.
			ControlSetTableModel.SaveColumnWidths();

			if (ControlSetTableModel.IsDirty)
			{
				// Changes are committed as a single undoable action on the project's undo manager,
				// so the whole edit is undone in one step.
				ControlSetManagerUndoableAction setAction =
					new ControlSetManagerUndoableAction( Project.DomainDataSet, ControlSetManager );

				setAction.DoAction( Project.UndoManager );
				((ProjectBase)Project).MakeDirty();
			}

			// The project is marked dirty on every commit, including commits that make no table
			// changes.
			((ProjectBase)Project).MakeDirty();
		}

		/// <summary>
		/// Open the report for the listview.
		/// </summary>
		public void OpenReport( MeasureStringDelegate measureStringDelegate)
		{
			IReportGenerator reportGenerator = ControlSetTableModel.NewReportGenerator( 0 );
			ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
			reportGeneratorCollection.Add( reportGenerator );
			XtraGenericReportModel xtraReportModel = new XtraGenericReportModel(Project, reportGeneratorCollection);
			xtraReportModel.MeasureStringDelegate = measureStringDelegate;
			xtraReportModel.RunAndOpenReport();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The model control view for the list of control sets.
		/// </summary>
		public ControlSetTableEditorModel ControlSetTableModel
		{
			get
			{
				// Created lazily from ControlSetManager, which the constructor has already set, so
				// it is never built against a null manager.
				if (m_controlSetEditorModel == null)
				{
					m_controlSetEditorModel = new ControlSetTableEditorModel("ControlSetTableModel",
					                                                          ControlSetManager,
					                                                          Project.NumericPresentationManager, 
					                                                          Project);
				}
				return m_controlSetEditorModel;
			}
		}

		/// <summary>
		/// The <see cref="ControlSetElementManager"/> for the edit model.
		/// </summary>
		public ControlSetElementManager ControlSetManager { get; private set; }

		/// <summary>
		/// A boolean value that indicates control sets are filtered by IDs.
		/// </summary>
		public bool HasFilteredControlIDs { get; private set; }		

		/// <summary>
		/// The <see cref="Project"/> this <see cref="ControlSetEditorFormModel"/> will commit changes to.
		/// </summary>
		private IDomainProject Project { get; set; }

		#endregion
	}
}
