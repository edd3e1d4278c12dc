/*
 * Reads and writes the mass-based inflow data of one inflow type object, keyed by its Id: a units
 * conversion factor, a time-mass curve and that curve's count. Each value goes through a field
 * handle looked up on the manager by name in AssignFields.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConstituentInflowTypeObject_MassType : ConstituentInflowTypeObject
	{
		
		public ConstituentInflowTypeObject_MassType(ISupportElementManager manager,IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}
		
		public double MassType_MassUnitsConversionFactor
		{
			get
			{
				// The unboxing cast throws if the stored value is null or is not a boxed double,
				// and a boxed int counts as not a double.
				return (double)masstype_massunitsconversionfactorfield.GetValue(Id);
			}
			set
			{
				masstype_massunitsconversionfactorfield.SetValue(Id, value);
			}
		}
		
		public ICollectionFieldListManager TimeMassCurve
		{
			get
			{
				return (ICollectionFieldListManager)timemasscurvefield.GetValue(Id);
			}
			set
			{
				timemasscurvefield.SetValue(Id, value);
			}
		}
		
		public int TimeMassCurveCount
		{
			get
			{
				return (int)timemasscurvecountfield.GetValue(Id);
			}
		}

		protected override void AssignFields()
		{
			// All three lookups cast the manager to ISupportElementManager, which the constructor
			// guarantees. The two editable fields are also cast to IEditField, and that cast
			// throws if the name resolves to a read-only field.
			masstype_massunitsconversionfactorfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("MassType_MassUnitsConversionFactor");
			timemasscurvefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeMassCurve");
			timemasscurvecountfield = ((ISupportElementManager)Manager).SupportElementField("TimeMassCurveCount");
		}
		
		private IEditField masstype_massunitsconversionfactorfield;
		private IField timemasscurvecountfield;
		private IEditField timemasscurvefield;
	}
}
