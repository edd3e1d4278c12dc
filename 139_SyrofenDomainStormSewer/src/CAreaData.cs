using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Encapsulates C-Coefficient and Area data.
    /// </summary>
    public class CAreaData : ICAreaData
    {
        /// <summary>
        /// CAreaData constructor.
        /// </summary>
        public CAreaData(double ccoefficient, double area)
        {
            SoilSurfaceDescription = string.Empty;
            CCoefficient = ccoefficient;
            Area = area;
        }

        /// <summary>
        /// Gets or sets the soil surface description of this ICAreaData.
        /// </summary>
        /// <value>The soil surface description of this ICAreaData.</value>
        public string SoilSurfaceDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the composite runoff coefficient.
        /// </summary>
        /// <value>The composite runoff coefficient.</value>
        public double CCoefficient
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the area of the drainage area type.
        /// </summary>
        /// <value>The area of the drainage area type.</value>
        public double Area
        {
            get;
            set;
        }
    }
    /// <summary>
    /// A type-safe strongly-typed collection of ICAreaData instances.
    /// </summary>
    public class CAreaDataList : List<ICAreaData>, ICAreaDataList
    {
        /// <summary>
        /// The C minimum value.
        /// </summary>
        protected const double CMINIMUM = 0.0;

        /// <summary>
        /// The C maximum value.
        /// </summary>
        protected const double CMAXIMUM = 1.0;

        /// <summary>
        /// The default CAreaDataList constructor.
        /// </summary>
        public CAreaDataList()
            : base()
        {
            TotalArea = 0.0;
            CompositeC = 0.0;
            // NaN marks the adjusted area as not yet computed. TotalArea and CompositeC start at
            // zero until Compute runs.
            AdjustedArea = Double.NaN;
        }

        /// <summary>
        /// The CAreaDataList constructor.
        /// </summary>
        public CAreaDataList(IEnumerable<ICAreaData> collection)
            : base(collection)
        {
            // These are the same starting values as in the default constructor. Items passed in
            // are not summed until Compute is called.
            TotalArea = 0.0;
            CompositeC = 0.0;
            AdjustedArea = Double.NaN;
        }

        /// <summary>
        /// The CAreaDataList constructor.
        /// </summary>
        /// <param name="capacity"></param>
        public CAreaDataList(int capacity)
            : base(capacity)
        {
            TotalArea = 0.0;
            CompositeC = 0.0;
            AdjustedArea = Double.NaN;
        }

        /// <summary>
        /// Extends the List<T>.Add to create the object using CAreaData.
        ///</summary>
        public void Add(double ccoefficient, double area)
        {
            // The C value is not checked against CMINIMUM or CMAXIMUM here.
            this.Add(new CAreaData(ccoefficient, area));
        }

        /// <summary>
        /// Computes the adjusted area adjustment, total area, and composite c value based on the Areas and C Coefficients
        /// in this collection.
        /// </summary>
        public void Compute()
        {
            // Both totals restart at zero so that calling Compute again after editing the list
            // does not add onto earlier results.
            CompositeC = 0.0;
            TotalArea = 0.0;

            // This accumulates the area-weighted sum of C. For example, 2.0 at C 0.5 plus 3.0 at C
            // 0.9 gives a TotalArea of 5.0 and a weighted sum of 1.0 + 2.7 = 3.7.
            for (int idx = 0; idx < this.Count; idx++)
            {
                double area = this[idx].Area;
                double ccoefficient = this[idx].CCoefficient;
                TotalArea += area;
                CompositeC = CompositeC + (ccoefficient * area);
            }

            // With an empty list or a total area of zero, CompositeC stays 0.0 and AdjustedArea
            // keeps whatever value it had before, which is NaN after construction.
            if (TotalArea > 0.0)
            {
                // A weighted sum of zero or less is reported as NaN rather than a composite C of
                // zero.
                if (CompositeC > 0.0)
                {
                    // Continuing the example, 3.7 / 5.0 gives a composite C of 0.74, and 5.0 *
                    // 0.74 gives an AdjustedArea of 3.7, which equals the weighted sum itself.
                    CompositeC = CompositeC / TotalArea;
                    AdjustedArea = TotalArea * CompositeC;
                }
                else
                {
                    CompositeC = Double.NaN;
                    AdjustedArea = Double.NaN;
                }
            }
        }

        /// <summary>
        /// Gets the composite C of the areas.
        /// </summary>
        /// <value>The composite C of the areas.</value>
        public double CompositeC
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the total area.
        /// </summary>
        /// <value>The total area.</value>
        public double TotalArea
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the adjusted area.
        /// </summary>
        /// <value>The adjusted area.</value>
        public double AdjustedArea
        {
            get;
            protected set;
        }
    }
}
