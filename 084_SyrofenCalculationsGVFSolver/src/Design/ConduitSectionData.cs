using System;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
	/// <summary>
	/// This class defines a design section.
	/// </summary>
    public abstract class ConduitSectionData : System.IComparable
    {
        #region Fields
        int m_catalogConduitId;
        string m_size;
        /// <summary>
        /// Rise and span are protected so derived sections can set them directly, as the irregular
        /// and circular sections do.
        /// </summary>
        protected double m_rise;
        protected double m_span;
        double m_conduitThickness;
        #endregion

        #region Constructors
        /// <summary>
        /// Cosntructor
        /// </summary>
        public ConduitSectionData( double rise, double span )
        {
            this.m_rise = rise;
            this.m_span = span;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get/Set Rise.
        /// </summary>
        public double Rise
        {
            get{ return m_rise;}
            set { m_rise = value; }
        }

        /// <summary>
        /// Get/Set Span.
        /// </summary>
        public double Span
        {
            get { return m_span; }
            set { m_span = value; }
        }

        /// <summary>
        /// Get full flow area.
        /// This is a read only property.
        /// </summary>
        public abstract double Area
        {
            get;
        }

        /// <summary>
        /// Catalog Conduit ID
        /// </summary>
        public int CatalogConduitId
        {
            get
            {
                return this.m_catalogConduitId;
            }
            set
            {
                this.m_catalogConduitId = value;
            }
        }

        /// <summary>
        /// Size name of the conduit section.
        /// </summary>
        public string Size
        {
            get { return this.m_size; }
            set { m_size = value; }
        }

        /// <summary>
        /// The thickness of the conduit used with this section
        /// </summary>
        public double ConduitThickness
        {
            get { return this.m_conduitThickness; }
            set { this.m_conduitThickness = value; }
        }

        #endregion
        #region IComparable Members

        /// <summary>
        /// Throws if obj is not a ConduitSectionData. Equal areas return 0 even when rise and span
        /// differ.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (this.Area > ((ConduitSectionData)obj).Area)
            {
                return 1;
            }

            if (this.Area < ((ConduitSectionData)obj).Area)
            {
                return -1;
            }

            return 0;
        }
        #endregion
    }

}
