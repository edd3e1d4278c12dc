using System;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    /// <summary>
    /// Base class for importing nodes in HMI database to Node domain
    /// element
    /// </summary>
    public abstract class InRoadsNodeImporter : InRoadsDomainElementImporter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public InRoadsNodeImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData, DomainElementType domType)
            : base(pProj, processorData, domType)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        public InRoadsNodeImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData, DomainElementType domType, DomainElementType domNodeType)
            : base(pProj, processorData, domType, domNodeType)
        { }

        /// <summary>
        /// Lookup the invert value.  Uses the lower of pNode.InvertIn and
        /// pNode.InvertOut, or whichever of them is set when the other
        /// is not, less the depth below invert
        /// </summary>
        /// <returns></returns>
        protected double GetInvertValue(InRoadsNode pNode, double depthBelowInvert)
        {
            double invert;

            // -99999 marks an unset invert and is matched exactly; when both are unset, the result
            // is -99999 less the depth.
            if (pNode.InvertIn == -99999)
            {
                invert = pNode.InvertOut;
            }
            else if (pNode.InvertOut == -99999)
            {
                invert = pNode.InvertIn;
            }
            else
            {
                // With both set, the lower one wins, e.g. InvertIn 101.2 and InvertOut 100.8 give
                // 100.8.
                invert = Math.Min(pNode.InvertIn, pNode.InvertOut);
            }

            // The depth is subtracted, e.g. 100.8 - 0.5 = 100.3.
            return (invert - depthBelowInvert);
        }
    }
}
