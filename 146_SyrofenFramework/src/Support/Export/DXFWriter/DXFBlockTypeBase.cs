/*
 * Writes a minimal DXF element: a 0 group code with the block name as its value, followed by layer
 * 0. Write runs Begin and then an End that writes nothing, so subclasses add groups by overriding
 * either step.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
    using System.IO;
    public class DXFBlockTypeBase : IDXFElement
    {
        protected string m_BlockName;
        /// <summary>
        /// Kept for subclasses; neither step in this class writes it.
        /// </summary>
        protected string m_TypeName;
        protected string m_LayerName = "0";

        public DXFBlockTypeBase(string aBlockName, string aTypeName)
        {
            m_BlockName = aBlockName;
            m_TypeName = aTypeName;
        }

        #region Accessors
        public string LayerName
        {
            get { return m_LayerName; }
            set { m_LayerName = value; }
        }
        #endregion Accessors

        #region Public Functions
        public void Write(StreamWriter aStream)
        {
            Begin(aStream);
            End(aStream);
        }
        #endregion Public Functions

        #region Protected Functions
        protected virtual void Begin(StreamWriter aStream)
        {
            aStream.WriteLine("  0");
            aStream.WriteLine(m_BlockName);
            // The layer value is written as the literal 0, not read from m_LayerName.
            aStream.WriteLine("  8");
            aStream.WriteLine("0");
        }

        protected virtual void End(StreamWriter aStream)
        {
        }
        #endregion Protected Functions
    }
}
