/*
 * Describes one batch of background shape-file points: a native coordinate buffer and its point
 * count, a colour, a scale multiplier, and a uint identifier whose kind IsTextured records, plus
 * the symbology manager supplied at construction. Unlike the other drawing-data types, its
 * settings stay writable after construction, and a parameterless constructor gives an empty
 * instance. The coordinate buffer is the only native resource; ReleaseResources frees it and drops
 * the manager reference.
 */
namespace Syrofen.GraphicsLibrary.Support
{
    #region Using Directives

    using Syrofen.Support.Support;

    using System;
    

    #endregion

    public class BackgroundShapeFilePointDrawingData : ReferenceCountedBase
    {
        #region Constructors

        /// <summary>
        /// Takes ownership of the coordinate buffer, which must be zero or allocated by the C
        /// runtime because it is later freed. isTextureId is stored as IsTextured to record which
        /// kind of identifier listOrTexId is.
        /// </summary>
        public BackgroundShapeFilePointDrawingData(ISymbologyManager symbologyManager, uint listOrTexId,bool isTextureId, DrawingColor color, double scaleMultiplier, IntPtr coorindates, int pointCount)
        {
            m_listOrTexId = listOrTexId;
            m_isTextured = isTextureId;
            m_color = color;
            m_scaleMultiplier = scaleMultiplier;
            m_coordinates = coorindates;
            m_pointCount = pointCount;
            m_symbologyManager = symbologyManager;
        }

        /// <summary>
        /// Every field is zero or null except the scale multiplier, which is 1. With a zero
        /// pointer, ReleaseResources has nothing to free.
        /// </summary>
        public BackgroundShapeFilePointDrawingData()
        {
            m_listOrTexId = 0;
            m_isTextured = false;
            m_color = new DrawingColor(0,0,0,0);
            m_scaleMultiplier = 1;
            m_coordinates = IntPtr.Zero;
            m_pointCount = 0;
            m_symbologyManager = null;
        }
        #endregion

        #region Properties
        public ISymbologyManager SymbologyManager
        {
            get
            {
                return m_symbologyManager;
            }
        }
        public  uint ListOrTextureID
        {
            get { return m_listOrTexId; }
            set { m_listOrTexId = value; }
        }

        public bool IsTextured
        {
            get { return m_isTextured; }
            set { m_isTextured = value; }
        }
        public DrawingColor Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public double ScaleMultiplier
        {
            get { return m_scaleMultiplier; }
            set { m_scaleMultiplier = value; }
        }

        /// <summary>
        /// The setter replaces the pointer without freeing the previous one. Whichever pointer is
        /// held when ReleaseResources runs is the one freed, so a pointer assigned here becomes
        /// owned by this object.
        /// </summary>
        public IntPtr Coordinates
        {
            get { return m_coordinates; }
            set { m_coordinates = value; }
        }

        public int PointCount
        {
            get { return m_pointCount; }
            set { m_pointCount = value; }
        }
        #endregion

        #region Fields
        
        private uint m_listOrTexId;
        private bool m_isTextured;
        private DrawingColor m_color;
        private double m_scaleMultiplier;
        private IntPtr m_coordinates;
        private int m_pointCount;
        private ISymbologyManager m_symbologyManager;

        #endregion

        #region Methods

        protected override unsafe void ReleaseResources()
        {
            if (m_coordinates != IntPtr.Zero)
            {
                NativeMethods.free(m_coordinates.ToPointer());
                m_coordinates = IntPtr.Zero;
            }

            m_symbologyManager = null;
        }
        #endregion
    }
}
