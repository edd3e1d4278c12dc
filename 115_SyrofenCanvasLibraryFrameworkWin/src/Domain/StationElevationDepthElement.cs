/*
 * Represents one point of a ground profile curve as three doubles, station, elevation and depth,
 * with plain get and set properties; the parameterless constructor gives 0, 0, 0. Clone copies the
 * three fields into a new instance, so the copy changes independently of the source.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Storage;


namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class StationElevationDepthElement : IStationElevationDepth
    {
        #region Class Data
        private double m_doubleStation;
        private double m_doubleElevation;
        private double m_doubleDepth;
        #endregion

        public StationElevationDepthElement() : this(0, 0, 0) {}

        public StationElevationDepthElement(double station, double elevation, double depth)
        {
            this.Station = station;
            this.Elevation = elevation;
            this.Depth = depth;
        }

        #region ICloneable Members

        /// <summary>
        /// Sets the fields directly rather than through the properties; the result is the same
        /// because the setters only store the value.
        /// </summary>
        public object Clone()
        {
            StationElevationDepthElement clone = new StationElevationDepthElement();
            clone.m_doubleStation = m_doubleStation;
            clone.m_doubleElevation = m_doubleElevation;
            clone.m_doubleDepth = m_doubleDepth;

            return clone;
        }

        #endregion

        #region IStationElevationDepth Members

        public double Station
        {
            get { return m_doubleStation; }
            set { m_doubleStation = value; }
        }

        public double Elevation
        {
            get { return m_doubleElevation; }
            set { m_doubleElevation = value; }
        }

        public double Depth
        {
            get { return m_doubleDepth; }
            set { m_doubleDepth = value; }
        }
        #endregion
    }
}
