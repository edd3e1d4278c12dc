using System.Collections.Generic;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// One drainage area type of a catchment: its runoff coefficient and its area.
    /// </summary>
    public interface ICAreaData
    {
        string SoilSurfaceDescription { get; set; }
        double CCoefficient { get; set; }
        double Area { get; set; }
    }

    /// <summary>
    /// The drainage area types of a catchment; Compute sums them into a total area, an
    /// area-weighted composite C and the adjusted (C times A) area.
    /// </summary>
    public interface ICAreaDataList : IList<ICAreaData>
    {
        void Add(double ccoefficient, double area);
        void Compute();
        double CompositeC { get; }
        double TotalArea { get; }
        double AdjustedArea { get; }
    }
}
