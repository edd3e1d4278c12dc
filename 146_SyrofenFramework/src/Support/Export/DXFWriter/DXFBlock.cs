/*
 * Writes one BLOCK definition for a DXF file: a header of group-code and value line pairs, each
 * added shape in order, then ENDBLK. Write calls Begin, WriteShapes and End in that order, and
 * subclasses can replace any of these steps because they are virtual. Shapes are kept in an
 * untyped ArrayList and cast back to DXFShapeBase when written.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
    /// <summary>
    /// Summary description for DXFBlock.
    /// </summary>
    public class DXFBlock : IDXFElement
    {
        /// <summary>
        /// Nothing in this class assigns the base point, so it stays at 0,0,0 unless a subclass
        /// sets it.
        /// </summary>
        protected double m_XPosition;
        protected double m_YPosition;
        protected double m_ZPosition;
        protected string m_Name = string.Empty;
        protected ArrayList m_Shapes = new ArrayList();
        protected string m_layerName = "0";

        public DXFBlock(string aName)
        {
            m_Name = aName;
        }

        #region Accessors
        public string LayerName
        {
            get { return m_layerName; }
            set { m_layerName = value; }
        }
        #endregion Accessors

        #region Public Functions
        public void Write(StreamWriter aStream)
        {
            Begin(aStream);
            WriteShapes(aStream);
            End(aStream);
        }
        #endregion Public Functions

        #region Protected Functions
        protected virtual void Begin(StreamWriter aStream)
        {
            //Open block section
            aStream.WriteLine("  0");
            aStream.WriteLine("BLOCK");
            aStream.WriteLine("  8");
            aStream.WriteLine("0");
            aStream.WriteLine("  2");
            aStream.WriteLine(m_Name);
            // Group 70 carries the block's flags, written here as a fixed value.
            aStream.WriteLine("  70");
            aStream.WriteLine("64");
            aStream.WriteLine("  10");
            // The invariant culture keeps a decimal point in the number whatever the user's
            // locale, e.g. 1.5 rather than 1,5.
            aStream.WriteLine(m_XPosition.ToString(CultureInfo.InvariantCulture));
            aStream.WriteLine("  20");
            aStream.WriteLine(m_YPosition.ToString(CultureInfo.InvariantCulture));
            aStream.WriteLine("  30");
            aStream.WriteLine(m_ZPosition.ToString(CultureInfo.InvariantCulture));
        }

        protected virtual void End(StreamWriter aStream)
        {
            aStream.WriteLine("  0");
            aStream.WriteLine("ENDBLK");
        }

        protected virtual void WriteShapes(StreamWriter aStream)
        {
            // Shapes are written in the order they were added; an empty list gives a block with
            // only the header and ENDBLK.
            for (int i = 0; i < m_Shapes.Count; i++)
            {
                ((DXFShapeBase)m_Shapes[i]).Write(aStream);
            }
        }

        /// <summary>
        /// Summary of AddShape.
        /// </summary>
        /// <param name="aShape">DXF Shape object.</param>
        public virtual void AddShape(DXFShapeBase aShape)
        {
            // No duplicate check: adding the same shape twice writes it twice.
            m_Shapes.Add(aShape);
        }
        #endregion Protected Functions
    }
}
