namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Defines fields for rating table setup.
	/// </summary>
	public struct RatingTableField
	{
		/// <summary/>
		public WorksheetSolveFor SolveForField;

		/// <summary/>
		public double Minimum;

		/// <summary/>
		public double Maximum;

		/// <summary/>
		public double Increment;
	};


}
