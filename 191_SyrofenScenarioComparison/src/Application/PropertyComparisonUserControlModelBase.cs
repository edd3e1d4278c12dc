/*
 * Base for user control models that show a property-by-property comparison table. It holds the
 * project and a settable scenario comparison, reads the difference colour from the user options,
 * and leaves the table editor model to subclasses.
 */
namespace Syrofen.ScenarioComparison.Application
{


	public abstract class PropertyComparisonUserControlModelBase : Syrofen.Framework.Application.SyrofenUserControlModel
	{
		Syrofen.Framework.Application.IDomainProject project;

		Syrofen.ScenarioComparison.Domain.IScenarioComparison scenarioComparison;
		 
		#region Constructors

		public PropertyComparisonUserControlModelBase(string name, Syrofen.Framework.Application.IApplicationModel applicationModel, Syrofen.Framework.Application.IDomainProject project)
			: base(name, applicationModel)
		{
			this.project = project;
		}

		#endregion

		#region Properties

		public Syrofen.Support.Support.DrawingColor DifferenceColor
		{
			get
			{
				return ((Syrofen.Framework.Application.IProjectApplicationModel)this.ApplicationModel).UserOptions.DifferenceBack;
			}
		}

		/// <summary>
		/// The constructor does not set this; callers such as
		/// CalculationOptionsSummaryUserControlModel assign it before asking for the table editor
		/// model.
		/// </summary>
		public Syrofen.ScenarioComparison.Domain.IScenarioComparison ScenarioComparison
		{
			get
			{
				return this.scenarioComparison;
			}

			set
			{
				this.scenarioComparison = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each subclass decides whether this builds a table model or returns one it was given.
		/// </summary>
		public abstract Syrofen.Framework.Adapting.ITableEditorModel GetTableEditorModel();

		#endregion

		#region Protected Properties

		protected Syrofen.Framework.Application.IDomainProject Project
		{
			get
			{
				return this.project;
			}
		}


		/// <summary>
		/// Read through Project on each access, so it always reflects the project's current data
		/// set.
		/// </summary>
		protected Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return this.Project.DomainDataSet;
			}
		}

		#endregion
	}
}
