namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	///  The IDemandType that represents a demand type.  The Load Builder has its own implementation of this.
	/// </summary>
	public interface IDemandType
	{
		string DemandTypeName {
			get;
		}
		double Consumption {
			get;
		}
		/// <summary>
		/// Unlike the name and consumption, this value is settable after creation.
		/// </summary>
		double Multiplier {
			get;
			set;
		}
		int PatternID {
			get;
			set;
		}
	}

}
