/*
 * A list of submergence points that is also an element and a table. It can split itself into
 * separate ratio and multiplier arrays.
 */
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain {
    public interface IWeirSubmergenceTable : IList<IWeirSubmergence>, IHHElement, ITxyTable {
        void Add(double HwTw, double multiplier);
        void ToArray(out double[] hwtw, out double[] multiplier);
    }
}
