/*
 * Creates the DgnDb file for a DgnV8 source by running the converter on it when the base loader
 * asks, writing to the base loader's file name. A failed conversion is traced, not thrown, so the
 * call returns normally even when the converter reported errors.
 */
using System;
using Syrofen.Support.Library;

namespace Syrofen.DgnPlatform
{
    internal class DgnV8DataSetLoader : DgnDbDataSetLoader
    {
        private string m_dgnV8Filename;
        private DgnV8Converter m_converter;
        private string m_modelname;

        internal DgnV8DataSetLoader(DgnV8Converter converter, string dgnV8Filename, string dgndbFilename, string modelname)
            : base(dgndbFilename)
        {
            m_converter = converter;
            m_dgnV8Filename = dgnV8Filename;
            m_modelname = modelname;
        }

        protected override void CreateDgnDbFile()
        {
            if (!m_converter.Convert(m_dgnV8Filename, m_dgndbFilename, m_modelname))
                TraceLibrary.WriteLine(HmTraceLevel.Release, String.Format("On the fly DgnV8 to iDgnDb conversion ended with errors for file '{0}'", m_dgnV8Filename));
        }
    }
}
