/*
 * Shared by composite and single-structure outputs. AddTailwater opens a new rating table together
 * with a matching message list, and AddElevation and AddMessage always write to the last ones
 * opened. This keeps RatingTable and ContributingStructures paired by index.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;

namespace Syrofen.Calculations.HHSolver.Output.Hydraulics.OutletStructures
{
    /// <summary>
    /// Rating tables of an outlet structure or a composite outlet: AddTailwater starts a table for
    /// one tailwater, AddElevation adds its rows and AddMessage the note of the row just added,
    /// kept in ContributingStructures (one list per table, one entry per row).
    /// </summary>
    public abstract class StructureOutputBase : HHOutputElementBase, IStructureOutput
    {
        /// <summary>
        /// Every subclass is registered as a support element of the composite outlet element type,
        /// whatever structure it describes.
        /// </summary>
        protected StructureOutputBase(DataType fType, object uid, int ownerId, int id)
            : base(fType, uid, (int)Syrofen.Domain.ModelingElementType.SupportElement,
                   (int)Syrofen.Domain.SupportElementType.CompositeOutletStructureElementManager, ownerId, id)
        {
            RatingTable = new List<IOutletStructureRatingTable>();
            ContributingStructures = new List<StringCollection>();
        }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.OutletStructures; }
        }

        public void AddTailwater(double tailwater, OutletOutputType outletOutputType)
        {
            // Each call overwrites OutletOutputType, so the property holds the type of the last
            // table opened.
            OutletOutputType = outletOutputType;
            RatingTable.Add(new OutletStructureRatingTable(outletOutputType, tailwater));
            ContributingStructures.Add(new StringCollection());
        }

        public void AddElevation(double elevation, double flow, double hwRENDATIA, double dsRENDATIAConverge,
            double nextDSHGL, double dsRENDATIAError, double flowSumError, double tailwater, double twError)
        {
            // Requires an earlier AddTailwater: with no table, Count - 1 is -1 and the list
            // indexer throws ArgumentOutOfRangeException.
            RatingTable[RatingTable.Count - 1].RatingCurve.Add(new OutletStructureRatingTableRow(elevation, flow, hwRENDATIA,
                dsRENDATIAConverge, nextDSHGL, dsRENDATIAError, flowSumError, tailwater, twError));
        }

        public void AddMessage(string message, params double[] args)
        {
            // Any arguments are boxed and passed to string.Format under the current culture, so
            // ("Q = {0}", 2.5) gives "Q = 2.5". With no arguments or null, the message is added
            // unformatted, braces and all. Like AddElevation, this needs a prior AddTailwater.
            ContributingStructures[ContributingStructures.Count - 1].Add(
                args != null && args.Length > 0 ? string.Format(message, System.Array.ConvertAll(args, a => (object)a)) : message);
        }

        public IList<StringCollection> ContributingStructures { get; private set; }

        public IList<IOutletStructureRatingTable> RatingTable { get; private set; }

        public OutletOutputType OutletOutputType { get; private set; }
    }
}
