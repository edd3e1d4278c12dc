/*
 * Holds the settings of one pattern: its format type, start time and start multiplier, its ID,
 * arrays of times and multipliers, and daily and monthly multiplier arrays. Every property only
 * reads or writes its backing field, with no checks and no link between the values.
 */
using Syrofen.Domain.LibraryObjects;
namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	/// <summary>
	/// Summary description for PatternData.
	/// </summary>
	public class Pattern
	{
		private PatternFormatEnum patternFormatType;
		private double startTime;
		private double startMultiplier;
		private int patternId;
		/// <summary>
		/// Arrays are kept by reference, so later changes to the caller's array show up here. The
		/// class never creates an array itself, so each one stays null until it is set.
		/// </summary>
		private double[] times;
		private double[] multipliers;
		private double[] dailyMultipliers;
		private double[] monthlyMultipliers;

		/// <summary>
		/// After construction the numbers are zero and the format type holds the enum value zero.
		/// </summary>
		public Pattern()
		{
		}

		#region Properties
		public PatternFormatEnum PatternFormatType
		{
			get { return this.patternFormatType; }
			set { this.patternFormatType = value; }
		}

		public double StartTime
		{
			get { return this.startTime; }
			set { this.startTime = value; }
		}

		public double StartMultiplier
		{
			get { return this.startMultiplier; }
			set { this.startMultiplier = value; }
		}

		public int PatternId
		{
			get { return this.patternId; }
			set { this.patternId = value; }
		}

		public double[] Times
		{
			get { return this.times; }
			set { this.times = value; }
		}

		public double[] Multipliers
		{
			get { return this.multipliers; }
			set { this.multipliers = value; }
		}

		public double[] DailyMultipliers
		{
			get { return this.dailyMultipliers; }
			set { this.dailyMultipliers = value; }
		}

		public double[] MonthlyMultipliers
		{
			get { return this.monthlyMultipliers; }
			set { this.monthlyMultipliers = value; }
		}
		#endregion Properties
	}
}
