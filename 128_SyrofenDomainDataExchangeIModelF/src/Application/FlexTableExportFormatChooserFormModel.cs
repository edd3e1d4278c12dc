/*
 * Holds the state of an export-format chooser form: the selected export type, separate Excel and
 * CSV paths that callers set freely, and a folder path fixed at construction.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataExchange.IModel.Support;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Application
{
  public class FlexTableExportFormatChooserFormModel : SyrofenFormModel
  {
    ExportType m_currentExportType;
    string m_excelFilePath;
    string m_csvFilePath;
    string m_fallbackFilepath;

    public FlexTableExportFormatChooserFormModel(string aname, IApplicationModel appModel, string defaultExportFolderPath) : base(aname,appModel)
    {
      // Stored as given, unchecked, so it may be null or empty; FallBackFilepath has no setter, so
      // this is its only assignment.
      m_fallbackFilepath = defaultExportFolderPath; 
    }

    public ExportType FlexTableExportType
    {
      get { return m_currentExportType; }
      set { m_currentExportType = value; }
    }


    /// <summary>
    /// Stays null until assigned and is not tied to FlexTableExportType.
    /// </summary>
    public string ExcelFilePath
    {
      get { return m_excelFilePath; }
      set { m_excelFilePath = value; }
    }

    public string CSVFilePath
    {
      get { return m_csvFilePath; }
      set { m_csvFilePath = value; }
    }

    public string FallBackFilepath
    {
      get
      {
        return m_fallbackFilepath;
      }
    }
  }
}
