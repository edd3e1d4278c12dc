namespace Syrofen.TerrainExtractor.Support
{
    using Syrofen.Support.Support;

    /// <summary>
    /// Class responsible for determining whether a given datasource point falls within the selected area
    /// plus the specified buffer area.
    /// </summary>
    public class DataSourceClipper : IDataSourceClipper
    {
        #region Fields (2) 

        // The extents of the original clipping box. No buffers.
        private GeometryRectangle m_ClippingBox;

        // The values passed to the constructor
        private double m_BufferPercent;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// A bufferPercent of double.MaxValue turns clipping off, so every point passes and the box
        /// is never inflated.
        /// </summary>
        public DataSourceClipper(GeometryRectangle boundingBox, double bufferPercent)
        {
            m_ClippingBox = boundingBox;

            if (bufferPercent != double.MaxValue)
            {
                // Dividing by 50 instead of 100 adds the percentage to each side of the box rather
                // than to the total size. Example: width 200 and 10 percent gives 40 per side.
                double xBufferAmount = System.Math.Abs(boundingBox.Width * bufferPercent / 50);
                double yBufferAmount = System.Math.Abs(boundingBox.Height * bufferPercent / 50);
                // The larger of the two amounts is used for both axes, so the buffer is even on
                // all sides.
                double inflateAmount = System.Math.Max(xBufferAmount, yBufferAmount);
                // The y amount is negated, which suggests a rectangle whose height runs downward.
                m_ClippingBox.Inflate(inflateAmount, -inflateAmount);
            }
            m_BufferPercent = bufferPercent;
        }

        #endregion Constructors 

        #region Methods (1) 

        public bool IsPointValid(double x, double y)
        {
            // The same sentinel as in the constructor; here it skips the containment test
            // completely.
            if (m_BufferPercent == double.MaxValue)
            {
                return true;
            }


            if (m_ClippingBox.Contains(x, y))
            {
                return true;
            }

            return false;
        }

        #endregion Methods
    }
}
