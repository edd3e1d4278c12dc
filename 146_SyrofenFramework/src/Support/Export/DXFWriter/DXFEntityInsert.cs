/*
 * Writes one INSERT entity, which places a named block at a point on a given layer, with a
 * rotation, a scale per axis and an optional color number. The constructor without a color passes
 * INVALID_COLOR_INDEX (-1) on, and Begin then leaves out the color group. Write runs Begin and
 * then an End that writes nothing. Every number is written in the invariant culture.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
    using System.Globalization;
    using System.IO;
    /// <summary>
    /// Summary description for DXFEntities_Insert.
    /// </summary>
    public class DXFEntityInsert : IDXFElement
    {
        protected double m_XPosition;
        protected double m_YPosition;
        protected double m_ZPosition;
        protected double m_RotationalAngle;
        protected double m_XScale;
        protected double m_YScale;
        protected double m_ZScale;
        protected string m_LayerName;
        protected string m_BlockName;
        protected int m_CADColor;
        /// <summary>
        /// Marks "no color given". Any other value, 0 included, is written as group 62.
        /// </summary>
        protected const int INVALID_COLOR_INDEX = -1;

        /// <summary>
        /// Chains to the full constructor with the sentinel, so no color group is written for
        /// entities made this way.
        /// </summary>
        public DXFEntityInsert(double aXPosition, double aYPosition,
            double aZPosition, double aRotationalAngle, double aXScale,
            double aYScale, double aZScale, string aLayerName,
            string aBlockName)
            : this(aXPosition, aYPosition, aZPosition, aRotationalAngle, aXScale, aYScale, aZScale, aLayerName, aBlockName, INVALID_COLOR_INDEX)
        {}

        /// <summary>
        /// Constructor for DXFEntityInsert
        /// </summary>
        public DXFEntityInsert(double aXPosition, double aYPosition, 
            double aZPosition, double aRotationalAngle, double aXScale,
            double aYScale, double aZScale, string aLayerName, 
            string aBlockName, int aCADColor)
        {
            // Values are stored as given with no range check, so a zero scale or an empty block
            // name reaches the file unchanged.
            m_XPosition = aXPosition;
            m_YPosition = aYPosition;
            m_ZPosition = aZPosition;
            m_RotationalAngle = aRotationalAngle;
            m_XScale = aXScale;
            m_YScale = aYScale;
            m_ZScale = aZScale;
            m_LayerName = aLayerName;
            m_BlockName = aBlockName;
            m_CADColor = aCADColor;
        }

        #region Accessors
        public string LayerName
        {
            get { return m_LayerName; }
            set { m_LayerName = value; }
        }
        #endregion Accessors

        #region Public Functions
        /// <summary>
        /// Summary of Write.
        /// </summary>
        /// <param name="aStream"></param>
        public void Write(StreamWriter aStream)
        {
            Begin(aStream);
            End(aStream);
        }
        #endregion Public Functions

        #region Protected Functions
        /// <summary>
        /// Summary of Begin.
        /// </summary>
        /// <param name="aStream"></param>
        protected void Begin(StreamWriter aStream)
        {
            //Entity Section
            aStream.WriteLine("  0");
            // Group 0 starts the entity and names its type.
            aStream.WriteLine("INSERT");

            //Graphical Data 
            {
                //Layer Name
                aStream.WriteLine("  8");
                // Group 8 is the layer, read from the field at write time, so a LayerName change
                // after construction takes effect.
                aStream.WriteLine(m_LayerName);
            }

            //Block Name
            aStream.WriteLine("  2");
            // Group 2 names the block to place; it is meant to match the name of a block in the
            // BLOCKS section.
            aStream.WriteLine(m_BlockName);

            //Insertion point
            aStream.WriteLine("  10");
            // Groups 10, 20 and 30 hold the X, Y and Z of the insertion point.
            aStream.WriteLine(m_XPosition.ToString(CultureInfo.InvariantCulture));
            aStream.WriteLine("  20");
            aStream.WriteLine(m_YPosition.ToString(CultureInfo.InvariantCulture));
            aStream.WriteLine("  30");
            aStream.WriteLine(m_ZPosition.ToString(CultureInfo.InvariantCulture));

            //Rotation angle and scale factors
            aStream.WriteLine("  50");
            // Group 50 is the rotation, written as given with no unit conversion; groups 41 to 43
            // are the X, Y and Z scale factors.
            aStream.WriteLine(m_RotationalAngle.ToString(CultureInfo.InvariantCulture));
            aStream.WriteLine("  41");
            aStream.WriteLine(m_XScale.ToString(CultureInfo.InvariantCulture));
            aStream.WriteLine("  42");
            aStream.WriteLine(m_YScale.ToString(CultureInfo.InvariantCulture));
            aStream.WriteLine("  43");
            aStream.WriteLine(m_ZScale.ToString(CultureInfo.InvariantCulture));

            //Entity color
            if (m_CADColor != INVALID_COLOR_INDEX)
            {
                // Example: a color of 1 writes "  62" and then "1", while -1 skips both lines.
                aStream.WriteLine("  62");
                aStream.WriteLine(m_CADColor.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Summary of End.
        /// </summary>
        /// <param name="aStream"></param>
        protected void End(StreamWriter aStream)
        {
        }
        #endregion Protected Functions
    }
}
