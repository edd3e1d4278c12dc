/*
 * Immutable record of one catalogue section: shape, rise, span, HV and barrel count are set only
 * by the constructor. ShapeType values are explicit, from Trapezoid 0 to Rectangle 3.
 */
using System;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixStandardCatalogSection
    {
        public FenleLixStandardCatalogSection(ShapeType shape, Double rise, Double span, Double hvSlope, Int32 barrelCount)
        {
            Shape = shape;
            Rise = rise;
            Span = span;
            HV = hvSlope;
            BarrelCount = barrelCount;
        }

        public enum ShapeType { Trapezoid = 0, MultiBarrelCircular = 1, EggShape = 2, Rectangle = 3 };


        public ShapeType Shape { get; private set; }

        public Int32 BarrelCount { get; private set; }

        public Double Rise { get; private set; }

        public Double Span { get; private set; }

        public Double HV { get; private set; }
    }
}
