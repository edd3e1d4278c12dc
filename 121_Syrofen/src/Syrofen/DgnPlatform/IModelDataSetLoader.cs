/*
 * Creates the DgnDb file for a loader by extracting it from an iModel file. A failed extraction
 * becomes a DgnDbException that carries the library's last error text.
 */
namespace Syrofen.DgnPlatform
{
    internal class IModelDataSetLoader : DgnDbDataSetLoader
    {
        private string m_imodelFilename;

        internal IModelDataSetLoader(string imodelFilename, string dgndbFilename)
            : base(dgndbFilename)
        {
            m_imodelFilename = imodelFilename;
        }

        protected override void CreateDgnDbFile()
        {
            DgnDbLibrary.ExtractProject(m_imodelFilename, m_dgndbFilename);

            if (DgnDbLibrary.LastErrorStatus != (int)DgnDbResult.STATUS_Success)
                throw new DgnDbException(DgnDbLibrary.LastErrorText);
        }
    }
}
