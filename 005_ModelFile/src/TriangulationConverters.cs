using System;

using ECObjects = Bentley.ECObjects;
using ECObjectsInstance = Bentley.ECObjects.Instance;
using Bentley.Civil.MX.StyleSetReader;
using Bentley.Civil.DTM;
using Bentley.Civil.DTM.ImportExport;

using Bentley.Civil.MX.ModelFile;

/// <summary>
/// This class contains the methods and properties to support triangulation converters.
/// </summary>
internal partial class TriangulationConverters
{
  /// <summary>
  /// Constructor for a TriangulationConverters
  /// </summary>
  public TriangulationConverters ()
  {

  }
}

/// <summary>
/// This class identifies the description used by Import Export Api.
/// Overriding from DTMImportExportDescription class.
/// </summary>
internal class MXDTMImportExportDescription : DTMImportExportDescription
{
  /// <summary>
  /// Import/export description naming a model, and optionally one string, as the data source.
  /// </summary>
  private string m_model;
  private string m_string;
  private Bentley.Civil.DTM.ImportExport.DTMImportExportDescription.DTMDataState m_dataState;

  /// <summary>
  /// Constructor for a MXDTMImportExportDescription with model name,file name,provider and dataState.
  /// </summary>
  /// <param name="model"></param>
  /// <param name="filename"></param>
  /// <param name="provider"></param>
  /// <param name="dataState"></param>
  public MXDTMImportExportDescription (string model, string filename, DTMImportExportProvider provider, Bentley.Civil.DTM.ImportExport.DTMImportExportDescription.DTMDataState dataState)
    : base(model, filename, provider)
  {
    m_model = model;
    // Empty string name means the whole model is the source.
    m_string = "";
    m_dataState = dataState;
  }

  /// <summary>
  /// Constructor for MXDTMImportExportDescription class with model name, string name, filename, provider and dataState.
  /// </summary>
  /// <param name="model"></param>
  /// <param name="string"></param>
  /// <param name="filename"></param>
  /// <param name="provider"></param>
  /// <param name="dataState"></param>
  public MXDTMImportExportDescription (string model, string @string, string filename, DTMImportExportProvider provider, Bentley.Civil.DTM.ImportExport.DTMImportExportDescription.DTMDataState dataState)
    : base((model + "::" + @string), filename, provider)
  {
    m_model = model;
    m_string = @string;
    m_dataState = dataState;
  }

  /// <summary>
  /// Property to get model name
  /// </summary>
  public string Model
  {
    get { return m_model; }
  }
  /// <summary>
  /// Property to get string name
  /// </summary>
  public string String
  {
    get { return m_string; }
  }

  /// <summary>
  /// This property defines how Import Export processes the incoming data.
  /// </summary>
  public override Bentley.Civil.DTM.ImportExport.DTMImportExportDescription.DTMDataState DataState
  {
    // Returns the data state fixed at construction; it cannot change later.
    get { return m_dataState; }
  }
}
