/*
 * Base for valve result brokers that need a valve's characteristic curve. Subclasses name the
 * element type and the fully open discharge coefficient field. GetValveCharacteristicsCurve then
 * reads that coefficient and the valve type from the scenario's physical alternative to build the
 * curve.
 */
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	public abstract class WaterValveCharacteristicsDataBroker : WaterResultRecordDataBrokerBase
	{
		/// <summary>
		/// Scale factor used with (diameter/12)^4 when converting between headloss and discharge
		/// coefficients, shared by every derived broker.
		/// </summary>
		protected static float CV_CONVERSION_FACTOR = 39.69314f;

		public WaterValveCharacteristicsDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
			: base(resultDataConnection, resultBrokerName)
		{
		}

		protected abstract bool UseMinorLossCoefficient(IScenario scenario, int elementID);

		protected abstract int GetDomainElementType(int elementID);

		/// <summary>
		/// The valve's characteristic curve: its valve type's predefined curve through its fully
		/// open discharge coefficient (both from the scenario's physical alternative).
		/// </summary>
		protected ValveCharacteristicsCurve GetValveCharacteristicsCurve(IScenario scenario, int elementID, float diameter)
		{
			int physicalAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
			IFieldManager fields = ResultDataConnection.DomainDataSet.FieldManager;
			double fullyOpenDischargeCoefficient = System.Convert.ToDouble(fields.AlternativeField(FullyOpenDischargeCoefficientFieldName, (int)AlternativeType.PhysicalAlternative, GetDomainElementType(elementID), physicalAlternativeID).GetValue(elementID));
			// The valve type is stored as an integer and cast to HammerValveType.
			HammerValveType valveType = (HammerValveType)System.Convert.ToInt32(fields.AlternativeField("Physical_ValveType", (int)AlternativeType.PhysicalAlternative, GetDomainElementType(elementID), physicalAlternativeID).GetValue(elementID));
			return new ValveCharacteristicsCurve(valveType, fullyOpenDischargeCoefficient);
		}

		protected abstract string FullyOpenDischargeCoefficientFieldName
		{
			get;
		}
	}
}
