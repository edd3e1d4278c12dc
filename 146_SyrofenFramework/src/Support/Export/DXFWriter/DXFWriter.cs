/*
 * Builds a whole DXF file from four sections: header, tables, blocks and entities. The constructor
 * creates them, and the Add methods only forward to the matching section. Write(StreamWriter)
 * writes the sections in that fixed order and ends with 0/EOF; Write() opens the file path given
 * to the constructor, writes everything and closes the file. The sections keep their content, so
 * calling Write a second time writes it all again.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
    using System;
    using System.IO;
    using Syrofen.Support.Library;
    /// <summary>
    /// Summary description for DXFWriter.
    /// </summary>
    public class DXFWriter : IDXFElement
    {
        /// <summary>
        /// Read only by Write(), which opens this path for writing.
        /// </summary>
        protected string m_FilePath;
        protected DXFHeaderSection m_HeaderSection;
        protected DXFTableSection m_TableSection;
        protected DXFBlockSection m_BlockSection;
        protected DXFEntitySection m_EntitySection;

        public DXFWriter(string aFilePath)
        {
            m_FilePath = aFilePath;
            // Each section receives the path, but their constructors do not keep it; all output
            // goes through the stream passed to Write.
            m_HeaderSection = new DXFHeaderSection(aFilePath);
            m_TableSection = new DXFTableSection(aFilePath);
            m_BlockSection = new DXFBlockSection(aFilePath);
            m_EntitySection = new DXFEntitySection(aFilePath);
        }
        #region Accessors
        public string LayerName
        {
            // Always returns "0"; the setter discards the value.
            get { return "0"; }
            set { }
        }

        protected string FilePath
        {
            get { return m_FilePath; }
        }

        #endregion Accessors

        #region Public Functions
        /// <summary>
        /// Summary of Write.
        /// </summary>
        /// <param name="aStream"></param>
        public void Write(StreamWriter aStream)
        {
            // Begin writes nothing but keeps the same Begin, content, End shape that the other
            // elements use.
            Begin(aStream);
            // Sections go out as header, tables, blocks, then entities; insert entities refer to
            // blocks by name.
            m_HeaderSection.Write(aStream);
            m_TableSection.Write(aStream);
            m_BlockSection.Write(aStream);
            m_EntitySection.Write(aStream);
            End(aStream);
        }

        public bool Write()
        {
            StreamWriter stream = null;
            try
            {
                // StreamWriter(string) creates or overwrites the file in UTF-8. A bad path or a
                // missing permission throws here; the exception is logged and turned into a false
                // result.
                stream = new StreamWriter(FilePath);
            }
            catch (Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Write", e);
                return false;
            }
            // Only the opening is inside the try block; an exception raised while writing reaches
            // the caller before Close runs.
            Write(stream);
            stream.Close();
            return true;
        }

        public void AddBlock(DXFBlock aBlock)
        {
            m_BlockSection.AddBlock(aBlock);
        }

        /// <summary>
        /// Summary of AddLayer.
        /// </summary>
        /// <param name="aTypeName"></param>
        /// <param name="aCADColor"></param>
        public void AddLayer(string aTypeName, int aCADColor)
        {
            m_TableSection.AddLayer(aTypeName, aCADColor);
        }

        /// <summary>
        /// Summary of AddEntity.
        /// </summary>
        /// <param name="aEntity"></param>
        public void AddEntity(IDXFElement aEntity)
        {
            m_EntitySection.AddEntity(aEntity);
        }

        /// <summary>
        /// Summary of AddInsertEntity.
        /// </summary>
        /// <param name="aXPosition"></param>
        /// <param name="aYPosition"></param>
        /// <param name="aZPosition"></param>
        /// <param name="aRotationalAngle"></param>
        /// <param name="aXScale"></param>
        /// <param name="aYScale"></param>
        /// <param name="aZScale"></param>
        /// <param name="aLayerName"></param>
        /// <param name="aBlockName"></param>
        public void AddInsertEntity(double aXPosition, double aYPosition, double aZPosition, double aRotationalAngle, double aXScale, double aYScale, double aZScale, string aLayerName, string aBlockName)
        {
            // Without a color, the entity gets the sentinel value, so no color group is written.
            DXFEntityInsert entity = new DXFEntityInsert(aXPosition, aYPosition, aZPosition, aRotationalAngle, aXScale, aYScale, aZScale,
                                                         aLayerName, aBlockName);
            AddEntity(entity);
        }

        public void AddInsertEntity(double aXPosition, double aYPosition,
            double aZPosition, double aRotationalAngle, double aXScale, double aYScale, double aZScale,
            string aLayerName, string aBlockName, int aCADColor)
        {
            DXFEntityInsert entity = new DXFEntityInsert(aXPosition, aYPosition, aZPosition, aRotationalAngle, aXScale, aYScale, aZScale,
                                                         aLayerName, aBlockName, aCADColor);
            AddEntity(entity);
        }
        #endregion Public Functions

        #region Protected Functions

        protected void Begin(StreamWriter aStream)
        {}

        protected void End(StreamWriter aStream)
        {
            // The 0/EOF pair ends the file after the last section.
            aStream.WriteLine("  0");
            aStream.WriteLine("EOF");
        }
        #endregion Protected Functions

        /// <summary>The TEXT entity's horizontal (group 72) and vertical (group 73) justification codes.</summary>
        public enum HorizontalJustification { Left = 0, Center = 1, Right = 2 }

        public enum VerticalJustification { Baseline = 0, Bottom = 1, Middle = 2, Top = 3 }
    }
}
