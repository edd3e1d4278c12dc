/*
 * Writes the BLOCKS section. The base class writes 0/SECTION, this class adds the 2/BLOCKS name,
 * then each added block is written in the order added, and the base End closes the section with
 * 0/ENDSEC.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
    using System.Collections;
    using System.IO;
    /// <summary>
    /// Summary description for DTXBlockSection.
    /// </summary>
    public class DXFBlockSection : DXFSectionBase
    {
        /// <summary>
        /// Filled only through AddBlock, so every item is a DXFBlock when WriteBlocks casts it
        /// back.
        /// </summary>
        protected ArrayList m_Blocks = new ArrayList();

        public DXFBlockSection(string aFilePath)
            : base(aFilePath)
        {
        }

        #region Public Functions
        public override void Write(StreamWriter aStream)
        {
            Begin(aStream);
            WriteBlocks(aStream);
            End(aStream);
        }
        #endregion Public Functions

        #region Protected Functions
        protected override void Begin(StreamWriter aStream)
        {
            // The 2/BLOCKS name must come directly after the SECTION line, so base.Begin runs
            // first.
            base.Begin(aStream);

            aStream.WriteLine("  2");
            aStream.WriteLine("BLOCKS");
        }

        public void AddBlock(DXFBlock aBlock)
        {
            m_Blocks.Add(aBlock);
        }

        protected void WriteBlocks(StreamWriter aStream)
        {
            for (int i = 0; i < m_Blocks.Count; i++)
            {
                ((DXFBlock)m_Blocks[i]).Write(aStream);
            }
        }
        #endregion Protected Functions
    }
}
