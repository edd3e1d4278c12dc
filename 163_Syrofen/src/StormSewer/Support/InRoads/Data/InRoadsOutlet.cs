/*
 * Outlet element placed at the downstream end of a link and built from that link when constructed.
 * The constructor stores the link and runs Initialize straight away, which copies the link's
 * downstream id, last point and outlet invert. The link is exposed through the get-only
 * SourceLink, and the outlet reports no length.
 */
namespace Syrofen.StormSewer.Support.InRoads.Data
{
    using System;

    public class InRoadsOutlet : InRoadsElement
    {
        /// <summary>
        /// Holds a boxed copy of the end point, so later changes to the link's points do not reach
        /// it; it stays null until Initialize finds a point.
        /// </summary>
        private ValueType m_Point;
        private int m_type;
        private InRoadsLink m_SourceLink;
        private double m_elevation;
        private double m_InvertElevation;

        public InRoadsOutlet(InRoadsLink sourceLink)
        {
            this.m_Point = null;
            this.m_SourceLink = sourceLink;
            // The constructor ignores Initialize's result, so a null link yields an outlet with no
            // name, no point and zero elevations.
            this.Initialize();
        }

        public double Elevation
        {
            get
            {
                return this.m_elevation;
            }
            set
            {
                this.m_elevation = value;
            }
        }

        public double InvertElevation
        {
            get
            {
                return this.m_InvertElevation;
            }
            set
            {
                this.m_InvertElevation = value;
            }
        }

        public ValueType Point
        {
            get
            {
                return this.m_Point;
            }
            set
            {
                this.m_Point = value;
            }
        }

        /// <summary>
        /// The outlet stands at the downstream end of its source link: it takes the link's
        /// downstream id and end point, and the link's downstream invert as its invert and
        /// elevation.
        /// </summary>
        public bool Initialize()
        {
            if (this.m_SourceLink == null)
                return false;
            this.Name = this.m_SourceLink.DownstreamID;
            Syrofen.Support.Support.GeometryPoint[] pts = this.m_SourceLink.Points;
            // A null or empty point list leaves Point null and Points as it was; with four points,
            // index 3 is used.
            if (pts != null && pts.Length > 0)
            {
                this.m_Point = pts[pts.Length - 1];
                this.Points = new Syrofen.Support.Support.GeometryPoint[] { pts[pts.Length - 1] };
            }
            this.m_InvertElevation = this.m_SourceLink.InvertOut;
            this.m_elevation = this.m_InvertElevation;
            return true;
        }

        public InRoadsLink SourceLink
        {
            get
            {
                return this.m_SourceLink;
            }
        }

        public override int DomainElementType()
        {
            return this.m_type;
        }

        public override string GetElementType()
        {
            return "Outlet";
        }

        public override double GetElementLength()
        {
            return 0.0;
        }
    }
}
