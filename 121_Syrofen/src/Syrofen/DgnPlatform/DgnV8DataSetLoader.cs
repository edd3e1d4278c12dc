using System;
using Syrofen.Support.Library;

namespace Syrofen.DgnPlatform
{
    internal class DgnV8DataSetLoader : DgnDbDataSetLoader
    {
        private string m_dgnV8Filename;
        private DgnV8Converter m_converter;
        private string m_modelname;

        /// <summary>
        /// A failed conversion is only logged, not thrown, so loading carries on with whatever
        /// output file exists.
        /// </summary>
        protected override void CreateDgnDbFile()
        {
            if (!m_converter.Convert(m_dgnV8Filename, m_dgndbFilename, m_modelname))
                TraceLibrary.WriteLine(HmTraceLevel.Error, String.Format("On the fly DgnV8 to iDgnDb conversion ended with errors for file '{0}'", m_dgnV8Filename));
        }
    }
}
