/*
 * Writes an empty HEADER section: the base class's 0/SECTION pair, the 2/HEADER name, then
 * 0/ENDSEC, with no header variables in between.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
    using System.IO;
    /// <summary>
    /// Summary description for DXFHeaderSection.
    /// </summary>
    public class DXFHeaderSection : DXFSectionBase
    {
        public DXFHeaderSection(string aFilePath)
            : base(aFilePath)
        {
        }

        #region Public Functions
        /// <summary>
        /// Summary of Write.
        /// </summary>
        /// <param name="aStream"></param>
        public override void Write(StreamWriter aStream)
        {
            Begin(aStream);
            End(aStream);
        }
        #endregion Public Functions

        #region Protected Functions
        protected override void Begin(StreamWriter aStream)
        {
            // The section name must follow the SECTION line, so base.Begin runs first.
            base.Begin(aStream);

            aStream.WriteLine("  2");
            aStream.WriteLine("HEADER");
        }
        #endregion Protected Functions
    }
}
