/*
 * Stores rational-method results for one catchment: a list of peak discharge records, plus C-area
 * and time-of-concentration collections handed in whole. Subclasses supply the identifying
 * constructor arguments. AddPeakDischarge appends a record on each call, while the two Store
 * methods replace whatever collection was stored before.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.Rational;

namespace Syrofen.Calculations.HHSolver.Output.Hydrology.Rational
{
    public abstract class RationalMethodCatchmentOutputBase : HHOutputElementBase,
                                                              IRationalMethodCatchmentOutput
    {
        public RationalMethodCatchmentOutputBase(DataType fType, object uid, int modelingElementType, 
                                            int elementTypeId, int ownerId, int id)
            : base(fType, uid, modelingElementType, elementTypeId, ownerId, id) 
        {
            // The list is created here so AddPeakDischarge can append at once, whereas CArea and
            // TimeOfConcentration stay null until their Store methods are called.
            PeakDischarge = new List<IPeakDischarge>();
        }

        /// <summary>
        /// Appends one record per call, so calling twice with the same frequency yields two
        /// entries; nothing is sorted or deduplicated.
        /// </summary>
        public void AddPeakDischarge(double frequency, double C, double cAdj, double cFinal,
                                     double intensity, double area, double peakFlow)
        {
            PeakDischarge.Add(new PeakDischarge(frequency, C, cAdj, cFinal, intensity, area, peakFlow));
        }

        public void StoreCAreaResults(ICAreaDataCollection CArea)
        {
            // Keeps the reference passed in and replaces any earlier value; null is accepted and
            // stored as is.
            this.CArea = CArea;
        }

        public void StoreTcResults(ITimeOfConcentrationCollection tOfC)
        {
            TimeOfConcentration = tOfC;
        }
  
         /// <summary>
        /// Return category type for organizing output below the Scenario Summary node.
        /// </summary>
        public override OutputSectionType SectionType
        {
            get
            {
                return OutputSectionType.Catchments;
            }
        }

        #region Public Properties

        #region Implementation of IRationalMethodCatchmentOutput

         public ICAreaDataCollection CArea { get; private set; }

            public ITimeOfConcentrationCollection TimeOfConcentration { get; private set; }

            public IList<IPeakDischarge> PeakDischarge { get; private set; }

        #endregion Implementation of IRationalMethodCatchmentOutput

        #endregion Public Properties 
    }
}
