/*
 * Holds the line and label drawing data for one contour, identified by an integer id that is fixed
 * at construction. The data sits in separate arrays: line points, lengths and colors, and label
 * points, characters, lengths, colors, rotations and scales. Beside them are a line weight, a text
 * height multiplier, a visibility flag and a bounding box. Every member except the id can be
 * replaced through its property after construction, and nothing here ties the arrays' sizes to one
 * another.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing {
    public class ContourDrawingData {
        int m_contourId;
        GeometryPoint[] m_points;
        int[] m_lengths;
        DrawingColor[] m_colors;
        double m_lineWeight;
        GeometryPoint[] m_labelPoints;
        char[] m_labelCharacters;
        int[] m_labelLengths;
        DrawingColor[] m_labelColors;
        double[] m_labelRotations;
        GeometryPoint[] m_labelScales;
        double m_textHeightMultiplier;
        bool m_visible;
        GeometryRectangle m_boundingBox;

        /// <summary>
        /// Starts every array at zero length rather than null, so readers can take Length or loop
        /// over any array property without a null test. The line weight and text multiplier start
        /// at 1.0, the contour is visible, and the box is GeometryRectangle.Empty.
        /// </summary>
        public ContourDrawingData(int contourId) {
            m_contourId = contourId;
            m_points = new GeometryPoint[0];
            m_lengths = new int[0];
            m_colors = new DrawingColor[0];
            m_lineWeight = 1.0;
            m_labelPoints = new GeometryPoint[0];
            m_labelCharacters = new char[0];
            m_labelLengths = new int[0];
            m_labelColors = new DrawingColor[0];
            m_labelRotations = new double[0];
            m_labelScales = new GeometryPoint[0];
            m_textHeightMultiplier = 1.0;
            m_visible = true;
            m_boundingBox = GeometryRectangle.Empty;
        }

        /// <summary>
        /// Keeps each passed array by reference, so later changes the caller makes to those arrays
        /// show through the properties. No argument is checked, so nulls or mismatched sizes are
        /// stored as given. Visible is set to true here, as in the other constructor.
        /// </summary>
        public ContourDrawingData(int contourId, GeometryPoint[] points, int[] lengths, DrawingColor[] colors, double lineWeight, GeometryPoint[] labelPoints,
                          char[] labelCharacters, int[] labelLengths, DrawingColor[] labelColors, double[] labelRotations, GeometryPoint[] labelScales, double textHeightMultiplier, GeometryRectangle boundingBox) {
            m_contourId = contourId;
            m_points = points;
            m_lengths = lengths;
            m_colors = colors;
            m_lineWeight = lineWeight;
            m_labelPoints = labelPoints;
            m_labelCharacters = labelCharacters;
            m_labelLengths = labelLengths;
            m_labelColors = labelColors;
            m_labelRotations = labelRotations;
            m_labelScales = labelScales;
            m_textHeightMultiplier = textHeightMultiplier;
            m_visible = true;
            m_boundingBox = boundingBox;
        }

        /// <summary>
        /// The id has no setter, so it keeps the value passed to whichever constructor built the
        /// object.
        /// </summary>
        public int ContourID {
            get { return m_contourId; }
        }
        /// <summary>
        /// Getters return the stored array itself, so editing its elements changes this object's
        /// data in place.
        /// </summary>
        public GeometryPoint[] Points {
            get { return m_points; }
            set { m_points = value; }
        }
        public int[] Lengths {
            get { return m_lengths; }
            set { m_lengths = value; }
        }
        public DrawingColor[] Colors {
            get { return m_colors; }
            set { m_colors = value; }
        }
        public double LineWeight {
            get { return m_lineWeight; }
            set { m_lineWeight = value; }
        }
        public GeometryPoint[] LabelPoints {
            get { return m_labelPoints; }
            set { m_labelPoints = value; }
        }
        public char[] LabelCharacters {
            get { return m_labelCharacters; }
            set { m_labelCharacters = value; }
        }
        public int[] LabelLengths {
            get { return m_labelLengths; }
            set { m_labelLengths = value; }
        }
        public DrawingColor[] LabelColors {
            get { return m_labelColors; }
            set { m_labelColors = value; }
        }
        public double[] LabelRotations {
            get { return m_labelRotations; }
            set { m_labelRotations = value; }
        }
        public GeometryPoint[] LabelScales {
            get { return m_labelScales; }
            set { m_labelScales = value; }
        }
        public double TextHeightMultiplier {
            get { return m_textHeightMultiplier; }
            set { m_textHeightMultiplier = value; }
        }
        public bool Visible {
            get { return m_visible; }
            set { m_visible = value; }
        }
        /// <summary>
        /// Replacing points or label arrays does not update this box; it changes only when set here
        /// or at construction.
        /// </summary>
        public GeometryRectangle BoundingBox {
            get { return m_boundingBox; }
            set { m_boundingBox = value; }
        }
    }
}
