/*
 * Holds a list of curve-number sub-areas and turns them into an area-weighted composite CN and a
 * maximum retention. CompositeCN, CompositeArea and TotalArea start as NaN and are set only by
 * Compute. ComputeMaximumRetention calls Compute(true) itself, which overwrites any earlier
 * unrounded result. Validate gathers a collection-level check plus each item's notifications, all
 * reported under the collection's ID.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Common.Hydrology
{
    public class ScsCnCollection : List<IScsCn>, IScsCnCollection
    {
        public double CompositeCN { get; private set; }
        /// <summary>
        /// Despite its name, this holds the sum of weighted CN times area, not an area.
        /// </summary>
        public double CompositeArea { get; private set; }
        public double TotalArea { get; private set; }

        public DataType FormType
        {
            get { return DataType.FRMRNFCN; }
        }

        public int OwnerID
        {
            get { return ID; }
        }

        public int ID { get; private set; }
        public string Label { get; set; }

        public ScsCnCollection(int id)
        {
            this.ID = id;
            this.Label = string.Empty;
            this.CompositeCN = double.NaN;
            this.CompositeArea = double.NaN;
            this.TotalArea = double.NaN;
        }

        /// <summary>
        /// Each item is copied through its own Clone. Label is not copied, and the composite
        /// results start again at NaN.
        /// </summary>
        public IScsCnCollection Clone()
        {
            IScsCnCollection scsDataCollection = new ScsCnCollection(ID);
            for (int i = 0; i < this.Count; i++)
            {
                scsDataCollection.Add(this[i].Clone());
            }

            return scsDataCollection;
        }

        /// <summary>
        /// Takes unconnected before connected but passes them to ScsCn in its connected,
        /// unconnected order.
        /// </summary>
        public void AddScsData(double CN, double area, double uc, double c)
        {
            Add(new ScsCn(CN, area, c, uc));
        }

        /// <summary>
        /// Compute composite CN
        /// </summary>
        /// <param name="round">Round the CN to the nearest integer</param>
        public void Compute(bool round)
        {
            TotalArea = 0;
            CompositeArea = 0;

            // With no sub-areas, all three results are NaN, and callers test for that instead of
            // for zero.
            if (this.Count == 0)
            {
                this.TotalArea = Double.NaN;
                this.CompositeArea = Double.NaN;
                this.CompositeCN = Double.NaN;
            }
            else
            {
                for (int i = 0; i < this.Count; i++)
                {
                    IScsCn scsdata = this[i];
                    double weightedCN = scsdata.ComputeWeightedCN();
                    TotalArea += scsdata.Area;
                    CompositeArea += weightedCN * scsdata.Area;
                }
                // Area-weighted average. For example, areas 2 and 3 with weighted CNs 70 and 80
                // give (140 + 240) / 5 = 76.
                CompositeCN = CompositeArea / TotalArea;

                // Math.Round with no mode rounds midpoints to even, so 72.5 becomes 72.
                if (round)
                    CompositeCN = System.Math.Round(CompositeCN, 0);
                else
                    CompositeCN = CompositeCN;
            }
        }

        public double ComputeMaximumRetention()
        {
            // For example, a rounded composite of 80 gives 1000/80 − 10 = 2.5.
            Compute(true);
            // If CN0 is NaN then there is no CN data.  Return NaN.
            if (!Double.IsNaN(CompositeCN))
                return 1000 / CompositeCN - 10;
            else
                return Double.NaN;
        }

        /// <summary>
        /// Uses only the given cn, not the collection's state. For example, cn 98 gives about
        /// 0.204, and NaN or a value of zero or below gives NaN.
        /// </summary>
        public double ComputeImperviousMaximumRetention(double cn)
        {
            //ADD condition CN0>0 because anything divided by 0 equals infinity, but need a NaN
            if (!Double.IsNaN(cn) && cn > 0)
                return 1000 / cn - 10;
            else
                return Double.NaN;
        }

        public void Dispose()
        {
        }

        public IList<IUserNotification> Validate(int elementTypeID, int scenarioID)
        {
            List<IUserNotification> problems = new List<IUserNotification>();

            // An empty collection is itself an error. The loop below then adds nothing.
            if (Count == 0)
            {
                problems.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error, "ScsCNVolumeNoCNAreaData", "PreCalculationSource", ID, string.Empty, scenarioID));
            }

            for (int i = 0; i < this.Count; i++)
            {
                IScsCn scsData = this[i];
                problems.AddRange(scsData.Validate(elementTypeID, ID, scenarioID));
            }

            return problems;
        }

    }
}
