using System;
using Syrofen.Support.Support;
using Syrofen.Support.Win32Api;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Summary description for DateTimeLibrary.
	/// </summary>
	public sealed class DateTimeLibrary
	{
		#region Constructors

		private DateTimeLibrary()
		{}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the time elapsed for the system to execute a TimingCommand in Milliseconds.
		/// </summary>
		/// <param name="atcd">The TimingCommand to execute.</param>
		/// <returns>The time elapsed for the TimingCommand to execute in Milliseconds.</returns>
		public static int MillisecondsToRun(TimingCommandDelegate atcd)
		{
            uint start = WinmmDll.timeGetTime();
			atcd();
			uint end = WinmmDll.timeGetTime();

			return (int)(end - start);
		}


		/// <summary>
		/// Given a timestamp and a time step (alignment increment), this method returns the offset to
		/// the given timestamp which makes it align with the next multiple of the alignment increment.
		/// </summary>
		/// <param name="dateTime">
		/// The timestamp which needs to be aligned.
		/// </param>
		/// <param name="alignmentIncrementInSeconds">
		/// The increment (could be minutes, hours etc. ) by which the time must be aligned.
		/// </param>
		/// <returns>
		/// The number of seconds by which the given timestamp would be offset to make
		/// it align with the next multiple of the alignment increment.
		/// </returns>
		public static int GetAlignmentAdjustmentToTimeAlignmentIncrement(DateTime dateTimeToAlign, int alignmentIncrementInSeconds)
		{
			int timeOfDayInSeconds = DateTimeToTimeOfDayInSeconds(dateTimeToAlign);

			return GetAlignmentAdjustmentToTimeAlignmentIncrement(timeOfDayInSeconds, alignmentIncrementInSeconds);

		}


		/// <summary>
		/// Given a time of day and a time step (alignment increment), this method returns the offset to
		/// the given time of day which makes it align with the next multiple of the alignment increment.
		/// </summary>
		/// <param name="dateTime">
		/// The timestamp which needs to be aligned.
		/// </param>
		/// <param name="alignmentIncrementInSeconds">
		/// The increment (could be minutes, hours etc. ) by which the time must be aligned.
		/// </param>
		/// <returns>
		/// The number of seconds by which the time of day in seconds would be offset to make
		/// it align with the next multiple of the alignment increment.
		/// </returns>
		public static int GetAlignmentAdjustmentToTimeAlignmentIncrement(int timeOfDayInSeconds, int alignmentIncrementInSeconds)
		{
			int remainder = 0;
			Math.DivRem(timeOfDayInSeconds, alignmentIncrementInSeconds, out remainder);
			if(remainder > alignmentIncrementInSeconds/2)
				return (alignmentIncrementInSeconds - remainder);

			return -remainder;
		}

		
		/// <summary>
		/// Converts a DateTime object to time of day in seconds.
		/// </summary>
		public static int DateTimeToTimeOfDayInSeconds(DateTime dateTime)
		{
			return dateTime.Hour*3600 + dateTime.Minute*60 + dateTime.Second;
		}



		#endregion
	}
}
