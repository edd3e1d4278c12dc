/*
 * Base for DXF sections. Begin writes the 0/SECTION pair, End writes 0/ENDSEC, and Write runs the
 * two with nothing in between. Subclasses override Begin to add their 2/name pair after the base
 * output, and override Write to put their content between Begin and End.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
    using System.IO;
    public abstract class DXFSectionBase : IDXFElement
    {
        private string m_layerName = "0";

        public DXFSectionBase(string aFilePath)
        {}

        #region Accessors
        public string LayerName
        {
            get { return m_layerName; }
            set { m_layerName = value; }
        }
        #endregion Accessors

        #region Public Functions
        /// <summary>
        /// Summary of Write.
        /// </summary>
        /// <param name="aStream"></param>
        public virtual void Write(StreamWriter aStream)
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
        protected virtual void Begin(StreamWriter aStream)
        {
            aStream.WriteLine("  0");
            aStream.WriteLine("SECTION");
        }

        protected virtual void End(StreamWriter aStream)
        {
            // Every section closes through this End; a subclass Write that skips End leaves its
            // section without ENDSEC.
            aStream.WriteLine("  0");
            aStream.WriteLine("ENDSEC");
        }
        #endregion Protected Functions
    }
}
