/*
 * Manages dimensionless unit hydrograph elements. It looks up the curve and curve-count fields by
 * name on first use and caches them, and it returns bulk counts for all ids. It builds elements
 * that cast this manager back to reach the cached fields.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class DimensionlessUnitHydrographElementManager : SupportElementManagerBase
	{
		public DimensionlessUnitHydrographElementManager(
			IDomainDataSet domainDataSet,
			ISupportElementManagerDataBroker supportElementManagerDataBroker)
			:base(domainDataSet, supportElementManagerDataBroker)
		{	
			AssignFields();
		}

		
		public IDictionary DimensionlessUnitHydrographCurveCounts()
		{
			return DimensionlessUnitHydrographCurveCountField.GetValues();
		}
		
		/// <summary>
		/// Read-only and typed IField with no cast, so the count handle is filled only by this lazy
		/// lookup and can never be replaced from outside.
		/// </summary>
		public IField DimensionlessUnitHydrographCurveCountField
		{
			get
			{
				if (dimensionlessunithydrographcurvecountfield == null)
				{
					dimensionlessunithydrographcurvecountfield = SupportElementField("DimensionlessUnitHydrographCurveCount");
				}
				return dimensionlessunithydrographcurvecountfield;
			}
		}
		
		/// <summary>
		/// The direct cast throws InvalidCastException if the field for this name is not editable;
		/// setting null makes the next read look it up again.
		/// </summary>
		public IEditField DimensionlessUnitHydrographCurveField
		{
			get
			{
				if (dimensionlessunithydrographcurvefield == null)
				{
					dimensionlessunithydrographcurvefield = (IEditField)SupportElementField("DimensionlessUnitHydrographCurve");
				}
				return dimensionlessunithydrographcurvefield;
			}
			set
			{
				dimensionlessunithydrographcurvefield = value;
			}
		}

		private IField dimensionlessunithydrographcurvecountfield;
		private IEditField dimensionlessunithydrographcurvefield;

		/// <summary>
		/// Overrides the base factory, handing the new element id aid, this manager and the broker.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new DimensionlessUnitHydrographElement(aid, this, SupportElementManagerDataBroker);
		}
		
		private void AssignFields()
		{
		}
	}
}
