/*
 * A list of elevation rows; Add takes a void space as an optional third value, next to the
 * elevation and value.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IVolumeTable : IList<IVolumeTableRow> {
		void Add(double elevation, double value);
		void Add(double elevation, double value, double voidSpace);
	}
}
