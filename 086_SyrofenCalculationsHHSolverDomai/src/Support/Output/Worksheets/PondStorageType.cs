/*
 * Holds one pond storage estimate entry of eight settable values and copies itself through Clone.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets
{
	public class PondStorageType : ICloneable<PondStorageType>
	{
		#region Constructor

		public PondStorageType()
		{
			// Only Label needs a value here; the numeric properties start at zero.
			Label = string.Empty;
		}

		public PondStorageType(int active, int id, string label, double volEst, double firstFlow, double peakQout, double timeFrom, double timeTo)
		{
			Active = active;
			ID = id;
			Label = label;
			VolEst = volEst;
			FirstFlow = firstFlow;
			PeakQout = peakQout;
			TimeFrom = timeFrom;
			TimeTo = timeTo;
		}

		public PondStorageType Clone()
		{
            // Clone passes every property through the full constructor, so a property added later
            // must be added to that call or copies will lose it.
            return new PondStorageType(Active, ID, Label, VolEst, FirstFlow, PeakQout, TimeFrom, TimeTo);
		}
		#endregion

		#region Properties

		public int Active { get; set; }
		public int ID { get; set; }
		public string Label { get; set; }
		public double VolEst { get; set; }
		public double FirstFlow { get; set; }
		public double PeakQout { get; set; }
		public double TimeFrom { get; set; }
		public double TimeTo { get; set; }

		#endregion
	}
}
