/*
 * Holds one storm's pond estimate: peak inflow and outflow, a list of pond storage entries and a
 * data header, with Clone giving a deep copy.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets
{
	public class PondEstimate : ICloneable<PondEstimate>
	{
		#region Constructor

		public PondEstimate()
		{
			Storm = string.Empty;
			PondEst = new List<PondStorageType>();
		}
		public PondEstimate Clone()
		{
            PondEstimate theClone = new PondEstimate();
			theClone.PeakInflow = this.PeakInflow;
			theClone.PeakOutflow = this.PeakOutflow;
			theClone.Storm = this.Storm;

			// Each entry is cloned; a null entry becomes a new default PondStorageType, so the
			// copy never holds nulls and may differ from the source there.
			for (int x = 0; x < this.PondEst.Count; x++)
			{
				if (this.PondEst[x] == null) theClone.PondEst.Add(new Worksheets.PondStorageType());
				else theClone.PondEst.Add(this.PondEst[x].Clone());
			}

			// A missing header is replaced by a fresh FRMHYDTBL DataHeader instead of staying
			// null.
			if (this.HYGdata == null) theClone.HYGdata = new DataHeader(DataType.FRMHYDTBL, 0, 0, 0, 0);
			else theClone.HYGdata = this.HYGdata.Clone();

			return theClone;
		}

		#endregion

		#region Properties

		public IList<PondStorageType> PondEst { get; private set; }
		public IDataHeader HYGdata { get; set; }
		public string Storm { get; set; }
		public double PeakInflow { get; set; }
		public double PeakOutflow { get; set; }

		#endregion
	}
}
