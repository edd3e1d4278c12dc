using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	/// <summary>
	/// Base class for valve brokers that turn hydraulic results into valve characteristic values.
	/// </summary>
	public abstract class WaterValveCharacteristicsDataBroker : WaterResultRecordDataBrokerBase
	{
		/// <summary>
		/// Conversion factor between a headloss coefficient and a discharge coefficient, used as Cd
		/// = sqrt((D/12)^4 * factor / K).
		/// </summary>
		protected static float CV_CONVERSION_FACTOR = 39.69314f;

		public WaterValveCharacteristicsDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
			: base(resultDataConnection, resultBrokerName)
		{
		}

		protected abstract bool UseMinorLossCoefficient(IScenario scenario, int elementID);

		protected abstract int GetDomainElementType(int elementID);

		protected abstract string FullyOpenDischargeCoefficientFieldName
		{
			get;
		}
	}
}
