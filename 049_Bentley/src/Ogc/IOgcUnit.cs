namespace Bentley.Ogc
{
	/// <summary>
	/// A unit of measure: its kind, and its ratio to a target unit, the chain of which ends at the
	/// master base unit of its kind (a unit that is its own master base has no target).
	/// </summary>
	public interface IOgcUnit : IOgcDescribedObject
	{
		OgcUnitType GetUnitType();
		bool SetUnitType(OgcUnitType unitType);
		bool SetRatio(double ratio);
		bool SetTargetUnit(IOgcUnit targetUnit);
		bool SetMasterBase(bool masterBase);
		double GetRatioToMasterBase();
		bool IsEquivalentTo(IOgcUnit unit);

		public enum OgcUnitType
		{
			OGC_UNIT_Invalid,
			Linear,
			Angular,
			OGC_UNIT_Area,
			Scalar,
			Integer,
			String,
			NotAType
		}

		public enum OgcUnitID
		{
			UNKNOWN,
			Linear
		}
	}
}
