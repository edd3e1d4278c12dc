/*
 * Holds the channel and cover point curves of an irregular section, built either from a SEC
 * conduit definition or from given arrays. It returns the curves trimmed so that X strictly
 * increases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.FenleLix.Domain.SEC;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixUserDefinedSection
    {
        public FenleLixUserDefinedSection(FenleLixSECConduitDef shapeDef)
        {
            _ChannelPoints = shapeDef.GetBasePoints();

            // Closed sections take their cover points from the definition; open ones get an empty
            // cover array.
            if (!shapeDef.IsOpenSection)
            {
                SectionType = FenleLixIrregularSectionType.Closed;
                _CoverPoints = shapeDef.GetCoverPoints();
            }
            else
            {
                SectionType = FenleLixIrregularSectionType.Open;
                _CoverPoints = new GeometryPoint[0];
            }
        }

        /// <summary>
        /// The arrays are stored as given, not copied.
        /// </summary>
        public FenleLixUserDefinedSection(FenleLixIrregularSectionType sectionType, GeometryPoint[] channelCurve, GeometryPoint[] coverCurve)
        {
            _ChannelPoints = channelCurve;
            _CoverPoints = coverCurve;
            SectionType = sectionType;
        }

        /// <summary>
        /// Indexes the raw, untrimmed channel points.
        /// </summary>
        public GeometryPoint this[Int32 index]
        {
            get
            {
                return _ChannelPoints[index];
            }
        }

        public GeometryPoint[] GetChannelPoints()
        {
            return TrimPoints(_ChannelPoints);
        }

        public GeometryPoint[] GetCoverPoints()
        {
            return TrimPoints(_CoverPoints);
        }

        /// <summary>
        /// Keeps a point only if its X exceeds every X kept so far: X values 0, 1, 1, 0.5, 2 keep
        /// 0, 1 and 2. An empty array gives an empty result.
        /// </summary>
        private GeometryPoint[] TrimPoints(GeometryPoint[] points)
        {
            Double lastX = Double.MinValue;
            List<GeometryPoint> adjustedPoints = new List<GeometryPoint>(points.Length);
            foreach (GeometryPoint point in points)
            {
                if (point.X > lastX)
                {
                    lastX = point.X;
                    adjustedPoints.Add(point);
                }
            }

            return adjustedPoints.ToArray();
        }


        public FenleLixIrregularSectionType SectionType { get; private set; }
        private GeometryPoint[] _ChannelPoints;
        private GeometryPoint[] _CoverPoints;
    }
}
