/*
 * Records one leg for a profile view: the ground surfaces read from the leg, its name, and the
 * names of the pits and pipe it spans. Initialize fills everything in order: surfaces first, then
 * the node and link lists. Those lists are created on first use, so they are never null, and each
 * call appends to them without clearing.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.MX.Base;
using MXD = Bentley.Civil.MX.Interop.MXDrainage;

namespace Syrofen.MX.Data
{
    public class MXProfileElement : MXNetworkElement
    {
        #region Private variables
        /// <summary>
        /// Filled by reference from the leg in Initialize; the leg's surface count from the same
        /// call is kept in m_SurfaceCount.
        /// </summary>
        private MXD.SurfType[] oSurface;
        private short m_SurfaceCount;
        private short indSurface;
        
        private double m_verticalScale;
        private double m_horizontalScale;
        private double m_length;
		private double m_maximumElevation;
        private double m_minimumElevation;
        private GeometryPoint m_origin;
        private ArrayList m_Nodes;
        private ArrayList m_Links;
        #endregion

        #region Public Methods
        public MXProfileElement()
        {
            m_Nodes = null;
            m_Links = null;
        }

        /// <summary>
        /// Surfaces are requested from index 1 for Surface1Count entries. The result is true only
        /// if both the node and link additions succeed. A second call appends the same pit and pipe
        /// names again.
        /// </summary>
        public bool Initialize(MXD.LegItem oLeg)
        {
            indSurface = 1;
            m_SurfaceCount = (short)oLeg.Surface1Count;
            oLeg.GetSurface(indSurface, m_SurfaceCount, ref oSurface);
            Name = oLeg.PipeNum;

            return AddNodes(oLeg) && AddLinks(oLeg);
        }

        /// <summary>
        /// Always −1, so this element does not map to any domain element manager.
        /// </summary>
        public override int DomainElementType()
        {
            return -1;
        }

        /// <summary>
        /// Adds the downstream pit name before the upstream one, so index 0 is downstream and index
        /// 1 is upstream.
        /// </summary>
        public bool AddNodes(MXD.LegItem oLeg)
        {
            Nodes.Add(oLeg.DSPit.Name);
            Nodes.Add(oLeg.USPit.Name);

            return true;
        }

        public bool AddLinks(MXD.LegItem oLeg)
        {
            Links.Add(oLeg.PipeNum);
            return true;
        }

        #endregion

        #region Public Properties

        public double VerticalScale
        {
            get
            {
                return m_verticalScale;
            }
            set
            {
                m_verticalScale = value;
            }
        }

        public double HorizontalScale
        {
            get
            {
                return m_horizontalScale;
            }
            set
            {
                m_horizontalScale = value;
            }
        }

         public double Length
        {
            get
            {
                return m_length;
            }
            set
            {
                m_length = value;
            }
        }

      
        public double MaximumElevation
        {
            get
            {
                return m_maximumElevation;
            }
            set
            {
                m_maximumElevation = value;
            }
        }

        public double MinimumElevation
        {
            get
            {
                return m_minimumElevation;
            }
            set
            {
                m_minimumElevation = value;
            }
        }
        public GeometryPoint Origin
        {
            get
            {
                return m_origin;
            }
            set
            {
                m_origin = value;
            }
        }


        /// <summary>
        /// Created lazily on first read, so callers can add to it straight away.
        /// </summary>
        public ArrayList Nodes
        {
            get
            {
                if (m_Nodes == null)
                    m_Nodes = new ArrayList();

                return m_Nodes;
            }
        }

        public ArrayList Links
        {
            get
            {
                if (m_Links == null)
                    m_Links = new ArrayList();

                return m_Links;
            }
        }
        
        #endregion
    }
}
