/*
 * A list of rational method storms whose Add overloads wrap a rainfall curve and an optional
 * adjustment into a new entry.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class RationalMethodQPeakStormCollection : List<IRationalMethodQPeakStorm>, IRationalMethodQPeakStormCollection
	{
		#region Constructor

		public RationalMethodQPeakStormCollection() : base() { }

		#endregion

		#region Methods

		public void Add(IIDFRainfallTimeSeries rainfallCurve)
		{
			// A curve given alone is stored with an adjustment of 1.
			Add(rainfallCurve, 1d);
		}

		public void Add(IIDFRainfallTimeSeries rainfallCurve, double cAdjustment)
		{
			this.Add(new RationalMethodQPeakStorm(rainfallCurve, cAdjustment));
		}

		#endregion
	}
}
