/*
 * Reads one scenario's pump results over time from an element manager's result fields. Speed,
 * status and lag pump series are derived from the discharge series. Every read goes through the
 * virtual GetResultValues, so a subclass that overrides it changes all series alike.
 */
using System.Linq;
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.StormSewer
{
	public class StormSewerEngineDataLoader
	{
		public StormSewerEngineDataLoader(IDomainElementManager elementManager, int scenarioID)
		{
			ElementManager = elementManager;
			ScenarioID = scenarioID;
		}

		/// <summary>
		/// Running is inferred from flow: a discharge above zero gives speed 1 and anything else
		/// gives 0, so flows 0 and 4.2 give 0 and 1.
		/// </summary>
		public virtual double[] GetRelativeSpeedsOverTime(int elementID)
		{
			return GetPumpDischargeOverTime(elementID)
				.Select(flow => flow > 0 ? 1.0 : 0.0)
				.ToArray();
		}

		public virtual int[] GetStatusOverTime(int elementID)
		{
			// Status 0 where discharge is positive and 1 otherwise, the inverse of the speed
			// series.
			return GetPumpDischargeOverTime(elementID)
				.Select(flow => flow > 0 ? 0 : 1)
				.ToArray();
		}

		public virtual double[] GetPumpDischargeOverTime(int elementID)
		{
			var flowValues = GetResultValues<double>(elementID, "PumpResults_PumpDischarge", "PumpResults");
			return flowValues;
		}

		public virtual T[] GetResultValues<T>(int elementID, string fieldName, string resultRecordName)
		{
			// The cast needs the stored array's element type to match T. If the field is not
			// time-variant, GetResultField returns null and this call throws.
			var results = (T[])GetResultField(fieldName, resultRecordName).GetValuesOverTime(elementID, ScenarioID);
			return  results;
		}

		public virtual double[] GetNumberOfLagPumps(int elementID)
		{
			var dischargeArray = GetPumpDischargeOverTime(elementID);
			// All zeros, one per discharge step, so battery flows stay unsplit.
			return Enumerable.Repeat<double>(0, dischargeArray.Length).ToArray();
		}

		protected IResultTimeVariantField GetResultField(string fieldName, string resultRecord)
		{
			return ElementManager.ResultField(fieldName, "IxsalioProductEngine", resultRecord) as IResultTimeVariantField;
		}

		protected int ScenarioID { get; set; }

		protected IDomainElementManager ElementManager { get; set; }
	}
}
