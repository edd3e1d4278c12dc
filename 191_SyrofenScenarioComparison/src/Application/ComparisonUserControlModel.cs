/*
 * Model for the comparison overview. At construction it fixes a list of alternative types and a
 * list of numerical engine types, and the parent later assigns the scenario comparison. Its
 * index-based checks report which alternative types or engine types the comparison marks as
 * differing. Its table factories build editor models that compare the two scenarios of the current
 * comparison. ScenarioComparison must be set before any of these methods is called.
 */
namespace Syrofen.ScenarioComparison.Application
{
	

	using Syrofen.Domain;
	using Syrofen.Support.Support;

	
	

	public class ComparisonUserControlModel : Syrofen.Framework.Application.SyrofenUserControlModel
	{
		Syrofen.Domain.IDomainDataSet domainDataSet;

		Syrofen.ScenarioComparison.Domain.IScenarioComparison scenarioComparison;

		/// <summary>
		/// The order of this collection defines the index that IsAlternativeTypeDifferent expects.
		/// </summary>
		Syrofen.Domain.AlternativeTypeCollection alternativeTypes;

		/// <summary>
		/// Built in the order of the engine type names given to the constructor;
		/// IsCalculationOptionsDifferent indexes into it.
		/// </summary>
		Syrofen.Domain.NumericalEngineTypeCollection numericalEngineTypes;

		Syrofen.ScenarioComparison.EditorModel.ScenarioComparisonView scenarioComparisonView;

		#region Constructors

		public ComparisonUserControlModel(string name, Syrofen.Framework.Application.IApplicationModel applicationModel, Syrofen.Domain.IDomainDataSet domainDataSet, Syrofen.Domain.AlternativeTypeCollection alternativeTypes, System.Collections.Specialized.StringCollection engineTypeNames)
			:base(name, applicationModel)
		{
			this.domainDataSet = domainDataSet;

			this.alternativeTypes = alternativeTypes;

			Syrofen.Domain.IDomainDataSetType domainDataSetType = this.DomainDataSet.DomainDataSetType();

			// Each name is resolved to its engine type through the data set type, so the
			// collection's index i matches name i.
			this.numericalEngineTypes = new Syrofen.Domain.NumericalEngineTypeCollection(engineTypeNames.Count);

			foreach(string engineTypeName in engineTypeNames)
			{
				this.numericalEngineTypes.Add(domainDataSetType.NumericalEngineType(engineTypeName));
			}
		}

		#endregion

		#region Properties

		public DrawingColor DifferenceColor
		{
			get
			{
				return ((Syrofen.Framework.Application.IProjectApplicationModel)this.ApplicationModel).UserOptions.DifferenceBack;
			}
		}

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

		public Syrofen.ScenarioComparison.EditorModel.ScenarioComparisonView ScenarioComparisonView
		{
			set
			{
				this.scenarioComparisonView = value; 
			}

			get
			{
				return this.scenarioComparisonView; 
			}

		}


		#endregion

		#region Methods


		
		/// <summary>
		/// Returns true when the ID of the alternative type at this index is in the comparison's
		/// list of alternative type IDs to compare. For example, if AlternativeTypes[2].Id is 7 and
		/// that list contains 7, the result is true.
		/// </summary>
		public bool IsAlternativeTypeDifferent(int index)
		{
			bool isAlternativeTypeDifferent = false;

			if(this.ScenarioComparison.GetAlternativeTypeIDsToCompare().IndexOf(this.AlternativeTypes[index].Id) > -1)
			{
				isAlternativeTypeDifferent = true;
			}

			return isAlternativeTypeDifferent;
		}


		/// <summary>
		/// Same test as IsAlternativeTypeDifferent, but it matches the engine type's Name against
		/// the comparison's list of engine type names to compare.
		/// </summary>
		public bool IsCalculationOptionsDifferent(int index)
		{
			bool isCalcOptDifferent = false;

			if(this.ScenarioComparison.GetNumericalEngineTypeNamesToCompare().IndexOf(this.NumericalEngineTypes[index].Name) > -1)
			{
				isCalcOptDifferent = true;
			}

			return isCalcOptDifferent;
		}


		/// <summary>
		/// Each call creates a new table model, with the two scenarios fetched by ID from the
		/// scenario manager and cast to IScenario.
		/// </summary>
		public Syrofen.Framework.Adapting.ITableEditorModel GetAlternativesTableEditorModel()
		{
			return new Syrofen.ScenarioComparison.EditorModel.ComparisonAlternativesTableEditorModel ( this.AlternativeTypes, 
																		 (Syrofen.Domain.IScenario)this.DomainDataSet.ScenarioManager.Element(this.ScenarioComparison.ScenarioID1), 
																		 (Syrofen.Domain.IScenario)this.DomainDataSet.ScenarioManager.Element(this.ScenarioComparison.ScenarioID2) );
		}

		/// <summary>
		/// Like GetAlternativesTableEditorModel, but the rows are the numerical engine types
		/// instead of the alternative types.
		/// </summary>
		public Syrofen.Framework.Adapting.ITableEditorModel GetCalculationOptionsTableEditorModel()
		{
			return new Syrofen.ScenarioComparison.EditorModel.ComparisonCalculationOptionsTableEditorModel ( this.NumericalEngineTypes, 
				(Syrofen.Domain.IScenario)this.DomainDataSet.ScenarioManager.Element(this.ScenarioComparison.ScenarioID1), 
				(Syrofen.Domain.IScenario)this.DomainDataSet.ScenarioManager.Element(this.ScenarioComparison.ScenarioID2) );
		}

		#endregion

		#region Private Properties

		private Syrofen.Domain.AlternativeTypeCollection AlternativeTypes
		{
			get
			{
				return this.alternativeTypes;
			}
		}

		private Syrofen.Domain.NumericalEngineTypeCollection NumericalEngineTypes
		{
			get
			{
				return this.numericalEngineTypes;
			}
		}

		private Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return this.domainDataSet;
			}

		}

		#endregion
	}
}
