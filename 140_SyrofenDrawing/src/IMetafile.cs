using System.Drawing.Imaging;


namespace Syrofen.Drawing
{
    /// <summary>
    /// A summary of IMetafile.
    /// </summary>
    public interface IMetafile
    {

        Metafile Metafile { get; }

		///	<summary>
        /// Copies the metafile to clipboard.</summary>
        /// <returns>
		///	True if copy succeeds, False otherwise.</returns>
		bool CopyMetafileToClipboard();   
    }
}
