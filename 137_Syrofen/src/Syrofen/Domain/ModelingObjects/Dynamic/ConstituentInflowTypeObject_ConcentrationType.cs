/*
 * Reads and writes the time-concentration curve of one inflow type object, keyed by its Id,
 * through field handles that the manager looks up by name.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConstituentInflowTypeObject_ConcentrationType : ConstituentInflowTypeObject
	{
		
		/// <summary>
		/// AssignFields already ran from the base constructor; this call looks up the same two
		/// fields again and overwrites them.
		/// </summary>
		public ConstituentInflowTypeObject_ConcentrationType(ISupportElementManager manager,IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}
		
		public ICollectionFieldListManager TimeConcentrationCurve
		{
			get
			{
				return (ICollectionFieldListManager)timeconcentrationcurvefield.GetValue(Id);
			}
			set
			{
				timeconcentrationcurvefield.SetValue(Id, value);
			}
		}
		
		public int TimeConcentrationCurveCount
		{
			get
			{
				// The unboxing cast throws if the value stored for Id is null or is not an int.
				return (int)timeconcentrationcurvecountfield.GetValue(Id);
			}
		}

		protected override void AssignFields()
		{
			// The manager is cast to ISupportElementManager; the constructor only accepts that
			// type, so the cast holds for the manager passed in.
			timeconcentrationcurvefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeConcentrationCurve");
			timeconcentrationcurvecountfield = ((ISupportElementManager)Manager).SupportElementField("TimeConcentrationCurveCount");
		}
		
		private IField timeconcentrationcurvecountfield;
		private IEditField timeconcentrationcurvefield;
	}
}
