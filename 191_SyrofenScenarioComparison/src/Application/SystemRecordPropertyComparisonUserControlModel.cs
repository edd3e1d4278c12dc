/*
 * Concrete property comparison model that returns the table editor model passed to its
 * constructor, without building one, so the ScenarioComparison it inherits has no effect on its
 * table.
 */
namespace Syrofen.ScenarioComparison.Application
{


	public class SystemRecordPropertyComparisonUserControlModel : Syrofen.ScenarioComparison.Application.PropertyComparisonUserControlModelBase
	{
		Syrofen.Framework.Adapting.ITableEditorModel tableEditorModel;

		public SystemRecordPropertyComparisonUserControlModel(Syrofen.Framework.Application.IApplicationModel applicationModel, Syrofen.Framework.Application.IDomainProject project, Syrofen.Framework.Adapting.ITableEditorModel tableEditorModel)
						:base("SystemRecordPropertyComparisonUserControlModel", applicationModel, project)
		{
			this.tableEditorModel = tableEditorModel;
		}

		/// <summary>
		/// Returns the same instance on every call.
		/// </summary>
		public override Syrofen.Framework.Adapting.ITableEditorModel GetTableEditorModel()
		{
			return this.tableEditorModel;
		}

		Syrofen.Framework.Adapting.ITableEditorModel TableEditorModel
		{
			get
			{
				return this.tableEditorModel;
			}
		}
	}
}
