/*
 * A list of weir depth-coefficient pairs that is also an element and a table. It can split itself
 * into separate depth and coefficient arrays.
 */
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IWeirDepthCoefficientTable : IList<IWeirDepthCoefficient>, IHHElement, ITxyTable {
		void Add(double depth, double coefficient);
		void ToArray(out double[] depth, out double[] coefficient);
	}
}
