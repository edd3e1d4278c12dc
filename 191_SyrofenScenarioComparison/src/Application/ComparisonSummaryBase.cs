/*
 * Base for summaries of a scenario comparison: it holds the comparison and domain data set and
 * gives both scenarios' labels through the abstract ScenarioLabel. It also supplies text helpers
 * for deleted elements and for element IDs.
 */
namespace Syrofen.ScenarioComparison.Application
{
	using System;

	public abstract class ComparisonSummaryBase
	{
		Syrofen.Domain.IDomainDataSet domainDataSet;

		Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison;

		#region Constructors

		public ComparisonSummaryBase(Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison, Syrofen.Domain.IDomainDataSet domainDataSet)
		{
			this.comparison = comparison;

			this.domainDataSet = domainDataSet;
		}

		#endregion

		#region Properties

		public string Scenario1
		{
			get
			{
				return ScenarioLabel(this.Comparison.ScenarioID1);
			}
		}

		public string Scenario2
		{
			get
			{
				return ScenarioLabel(this.Comparison.ScenarioID2);
			}
		} 

		#endregion

		#region Methods

		protected string DefaultDeletedLabel(int elementId) 
		{
			// Fills the deleted-element text template with the element ID, for elements that can
			// no longer be looked up.
			return Syrofen.Support.Support.TextManager.Current["hsc.info.ElementDeleted", new string[]{ elementId.ToString() }];
		}

		protected string IdLabel(int elementId) 
		{
			// An ID of 0 means there is no element, so the "None" text is returned without any
			// field lookup.
			if (elementId == 0)
			{
				return Syrofen.Support.Support.TextManager.Current["None", new string[]{ }];
			}

			// Reads the Label field that spans all modeling element types. For example, ID 42
			// yields the row-label template filled with "42" and that element's label value.
			Syrofen.Support.Support.IField field = this.DomainDataSet.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.All, 0);

			return Syrofen.Support.Support.TextManager.Current["hfe.AlternativeRecordTableRowLabelAtElementIDValue", new string[]{ elementId.ToString(), (string)field.GetValue(elementId)}];
		} 

		/// <summary>
		/// Subclasses decide how a scenario ID becomes the text that Scenario1 and Scenario2
		/// return.
		/// </summary>
		protected abstract string ScenarioLabel(int elementId);


		#endregion

		#region Protected Properties

		protected Syrofen.ScenarioComparison.Domain.IScenarioComparison Comparison
		{
			get
			{
				return this.comparison;
			}
		}

		protected Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return this.domainDataSet;
			}
		}

		#endregion
	}
}
