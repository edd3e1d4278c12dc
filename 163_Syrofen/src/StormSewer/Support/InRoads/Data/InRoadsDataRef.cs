/*
 * Holds the string names of the InRoads database tables, common fields, coordinate fields and user
 * defined field alternatives that the import and export code use. Every member is a const, so the
 * C# compiler copies each value into the code that uses it, and a change here takes effect only
 * once those callers are rebuilt.
 */
namespace Syrofen.StormSewer.Support.InRoads.Data
{
  #region InRoadsDataRef

  public class InRoadsDataRef
  {
    public const string IDTABLE = "IDs";
    public const string INLETTABLE = "Inlets";
    public const string AREATABLE = "Areas";
    public const string PIPETABLE = "Pipes";
    public const string UTILITIESTABLE = "Utilities";
    public const string PUMPTABLE = "Pumps";
    /// <summary>
    /// The headwall exporter writes to this table as well, so changing this name also changes where
    /// headwalls are written.
    /// </summary>
    public const string MANHOLETABLE = "Manholes";
    public const string CHANNELTABLE = "Channels";
    public const string CULVERTTABLE = "Culverts";
    public const string DATABASETABLE = "DataBase";
    public const string UNITSFIELD = "Units";
    public const string CHANNELDESIGNTABLE = "ChannelDesign";
    public const string CULVERTDESIGNTABLE = "CulvertDesign";
    public const string INLETDESIGNTABLE = "InletDesign";
    public const string MANHOLEDESIGNTABLE = "ManholeDesign";
    public const string PIPEDESIGNTABLE = "PipeDesign";
    // Common field names
    public const string GUIDFIELD = "GUID";
    public const string IDFIELD = "ID";
    public const string ELEMENTTYPEFIELD = "ElementType";
    public const string ATTACHEDTOFIELD = "AttachedTo";
    public const string METHODFIELD = "Method";
    public const string RUNOFFCOEFFIELD = "RunoffCoef";
    /// <summary>
    /// Curve Number and Time Lag contain spaces, so SQL that names these columns must quote them,
    /// for example in brackets in Access SQL.
    /// </summary>
    public const string CURVENUMBERFIELD = "Curve Number";
    public const string INTENSITYFIELD = "Intensity";
    public const string FREQUENCYFIELD = "Frequency";
    public const string RAINFALLFIELD = "Rainfall";
    public const string AREAFIELD = "Area";
    public const string PEAKFLOWFIELD = "PeakFlow";
    public const string TOCFIELD = "TimeOfConcentration";
    public const string TIMELAGFIELD = "Time Lag";
    public const string DURATIONFIELD = "Duration";
    public const string DIRECTRUNOFFFIELD = "DirectRunoff";
    public const string DESCRIPTIONFIELD = "Description";
    public const string AREACOORDSFIELD = "AreaCoords";
    public const string BOUNDARYFEATUREFIELD = "BoundaryFeature";

    // Coordinates
    public const string XFIELD = "X";
    public const string YFIELD = "Y";
    public const string ELEVATIONFIELD = "Elevation";
    public const string UPSTREAMIDFIELD = "UpstreamID";
    public const string DOWNSTREAMIDFIELD = "DownstreamID";
    public const string XBEGINFIELD = "XBegin";
    public const string YBEGINFIELD = "YBegin";
    public const string XENDFIELD = "XEnd";
    public const string YENDFIELD = "YEnd";

    /// <summary>
    /// Unlike the names above, these are alternative names for user defined fields, not table or
    /// column names.
    /// </summary>
    public const string IMPORT_CHANNEL_ALTERNATIVENAME = "InRoads_Channel_UserDefinedFields";
    public const string IMPORT_CULVERT_ALTERNATIVENAME = "InRoads_Culvert_UserDefinedFields";
    public const string IMPORT_USERDEFINED_ALTERNATIVENAME = "InRoads_UserDefinedFields";
  }

  #endregion
}
