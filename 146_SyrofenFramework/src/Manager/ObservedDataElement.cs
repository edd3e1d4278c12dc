/*
 * Holds one observed data series: a label, time-axis settings, a Y dimension, formatter and unit,
 * display flags, and a table of time/Y rows kept in an ObservedDataTableElementManager. Import
 * fills that table from a tab- or comma-delimited text file, turning each timestamp into hours
 * after the first row. ReadElement and WriteElement move every setting through XML storage
 * streams, attribute by attribute, in a fixed order. Older storage versions record the Y formatter
 * only by name or by list position, so ReadYFormatter clears FormatterFixed. The first later read
 * of YFormatter or YFormatterId then finds the formatter in maps that are built lazily from the
 * NumericPresentationManager.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using DimensionType = Syrofen.Support.Units.DimensionType;

namespace Syrofen.Framework.Manager
{
  public class ObservedDataElement : ElementListManagerElementBase
  {
    /// <summary>
    /// Caches of standard formatters, each null until first use. This one and m_mapNameToNFIndex
    /// come from the manager's Elements(), keyed by NumericFormatterId and by name. The next two
    /// come from UnmodifiedFormatters(), keyed by list position and by name. Once built, none is
    /// rebuilt.
    /// </summary>
    private IDictionary m_mapNFIndexToName = null;
    private IDictionary m_mapNameToNFIndex = null;
    private IDictionary m_mapNFIdToName = null;
    private IDictionary m_mapNameToNF = null;

    public const bool DEFAULT_SHOW_SERIES_LINE = true;

    public const bool DEFAULT_PLOT_MISSING_VALUES = true;

    private string m_Label = string.Empty;
    private double m_TimeFromStart = 0.0D;
    private UnitConversionManager.UnitIndex m_TimeUnit = UnitConversionManager.UnitIndex.Hours;
    private string m_TimeFormat = "HH:mm:ss";
    private DimensionType m_YDimension = DimensionType.Flow;
    private string m_YFormatter = String.Empty;
    private UnitConversionManager.UnitIndex m_YUnit = UnitConversionManager.UnitIndex.GPM;

    /// <summary>
    /// These lists change only when ReadTimeValues or ReadYValues replaces them. Imported rows go
    /// to ObservedDataTableElementManager instead.
    /// </summary>
    private IList m_TimeValues = new ArrayList(1); // a list of double
    private IList m_YValues = new ArrayList(1); // a list of double
    /// <summary>
    /// Starts as an empty MemoryStream. Nothing in this class reads or writes it.
    /// </summary>
    private Stream m_SettingStream = new MemoryStream();

    private bool m_ShowSeriesLine = DEFAULT_SHOW_SERIES_LINE;
    private ObservedDataTableElementManager m_ObservedDataTableElementManager;
    private bool m_PlotMissingValues = DEFAULT_PLOT_MISSING_VALUES;
    private NumericPresentationManager m_npm;

    private int m_intYFormatterId;
    /// <summary>
    /// True means m_YFormatter and m_intYFormatterId already describe the same formatter. It is
    /// false after reading storage of version 6 or lower, until a getter resolves the formatter.
    /// </summary>
    private bool m_boolFixed = true;
    private bool m_boolShowSeriesAsLine;
    /// <summary>
    /// The storage version passed to ReadYFormatter. The getters use it to choose lookup by
    /// position or by name.
    /// </summary>
    private int m_intVersionRead;


    /// <summary>
    /// The presentation manager may also be given later through SetNumericPresentationManager.
    /// </summary>
    public ObservedDataElement(int id, ObservedDataElementManager manager, NumericPresentationManager npm)
      : base(id, manager)
    {
      m_npm = npm;
    }

    public void RefreshUnitsOnFormatterChanged()
    {
      // Reading YFormatterId first resolves a pending formatter. The lookup uses the
      // Elements()-based map keyed by NumericFormatterId. An id missing from the map yields null
      // from the Hashtable, and nf.DisplayUnit then throws NullReferenceException.
      NumericFormatter nf = (NumericFormatter)IndexToFormatterNameMap[YFormatterId];
      YUnit = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
    }

    public void RefreshFormatterAndUnitDefaults()
    {
      Unit unit = Unit.None;
      // The first standard formatter whose dimension matches YDimension wins. If none matches,
      // YFormatterId stays unchanged and YUnit becomes the index for Unit.None.
      for (int i = 0; i < NumericPresentationManager.Elements().Count; i++)
      {
        NumericFormatter nf = NumericPresentationManager.Elements()[i] as NumericFormatter;
        if (nf.IsStandardFormatter && nf.Dimension.EnumValue == (int)YDimension)
        {
          // When FormatterFixed is true, the YFormatterId setter also updates the formatter name.
          YFormatterId = nf.NumericFormatterId;
          unit = nf.DisplayUnit;
          break;
        }
      }
      YUnit = UnitConversionManager.Current.UnitIndexFor(unit);
    }

    public void SetNumericPresentationManager(NumericPresentationManager npm)
    {
      // Maps already built from the previous manager are kept, not rebuilt.
      m_npm = npm;
    }

    /// <summary>
    /// reads tab/comma delimited format which is <time><tab/comma><value>
    /// </summary>
    /// <param name="importType"></param>
    /// <param name="fileName"></param>
    public void Import(ObservedDataImportType importType, string fileName)
    {
      // Any other import type reads nothing.
      switch (importType)
      {
        case ObservedDataImportType.TabDelimited:
          ImportImpl(fileName, '\t');
          break;
        case ObservedDataImportType.CommaDelimited:
          ImportImpl(fileName, ',');
          break;
      }
    }

    /// <summary>
    /// read data from the Storage Provider.
    /// </summary>
    /// <param name="astream">StorageProvider where data will be read from</param>
    /// <param name="aiVersion">Version of the Storage Stream format</param>
    public void ReadElement(Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion)
    {
      Syrofen.Support.Storage.IStorageXmlReadStream aisxws = (Syrofen.Support.Storage.IStorageXmlReadStream)astream;

      // Order matters. ReadShowSeriesAsLine uses m_ShowSeriesLine as its default, so
      // ReadShowSeriesLine must run first. ReadYFormatter stores aiVersion, which the YFormatter
      // getters use later.
      ReadLabel(aisxws);
      ReadTimeFromStart(aisxws);
      ReadTimeUnit(aisxws);
      ReadTimeFormat(aisxws);
      ReadYDimension(aisxws);
      ReadYFormatter(aisxws, aiVersion);
      ReadYUnit(aisxws);
      ReadShowSeriesLine(aisxws); 
      ReadShowSeriesAsLine(aisxws, m_ShowSeriesLine);
      ReadPlotMissingValues(aisxws);
      ReadTableValues(aisxws, aiVersion);
      // After the table rows are read, the reader moves past this element's content.
      aisxws.NextContentNode();
    }

    private void ReadTableValues(Syrofen.Support.Storage.IStorageXmlReadStream aisxws, int aiVersion)
    {
      ObservedDataTableElementManager.Read(aisxws, aiVersion);
    }

    /// <summary>
    /// Write data to the Storage Provider.
    /// </summary>
    /// <param name="astream">StorageProvider where data will be written to</param>
    public void WriteElement(Syrofen.Support.Storage.IStorageWriteStream astream)
    {
      // The stream must also implement the XML write interface, or this cast throws
      // InvalidCastException.
      Syrofen.Support.Storage.IStorageXmlWriteStream aisxws = (Syrofen.Support.Storage.IStorageXmlWriteStream)astream;

      // Attribute names match the Read methods. Reading YFormatter and YFormatterId here can
      // trigger the lazy formatter lookup first.
      WriteLabel(aisxws);
      WriteTimeFromStart(aisxws);
      WriteTimeUnit(aisxws);
      WriteTimeFormat(aisxws);
      WriteYDimension(aisxws);
      WriteYFormatter(aisxws);
      WriteYUnit(aisxws);
      WriteShowSeriesLine(aisxws); 
      WriteShowSeriesAsLine(aisxws);
      WritePlotMissingValues(aisxws);
      WriteTableValues(aisxws);
    }

    private void WriteTableValues(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      ObservedDataTableElementManager.Write(aisxws);
    } 

    public void Copy(ObservedDataElement source)
    {
      // Values are read through the source's properties, so any pending formatter lookup on the
      // source runs here. This element's FormatterFixed and ReadStorageVersion are not copied.
      m_Label = source.Label;
      m_TimeFromStart = source.TimeFromStart;
      m_TimeUnit = source.TimeUnit;
      m_TimeFormat = source.TimeFormat;
      m_YDimension = source.YDimension;
      m_YFormatter = source.YFormatter;
      m_intYFormatterId = source.YFormatterId;
      m_YUnit = source.YUnit;
      m_ShowSeriesLine = source.ShowSeriesLine;
      m_boolShowSeriesAsLine = source.ShowSeriesAsLine;
      m_PlotMissingValues = source.PlotMissingValues;

      // SettingsStream, TimeValues and YValues are not copied.
      CopyTableValues(source);
    }

    private void CopyTableValues(ObservedDataElement source)
    {
      ElementListManagerElementCollection elements = source.ObservedDataTableElementManager.Elements();

      // Each source row is passed to this element's manager's Add and lands after any rows already
      // present. Nothing is cleared first.
      if (elements.Count > 0)
      {
        foreach (ObservedDataTableElement element in elements)
        {
          this.ObservedDataTableElementManager.Add(element);
        }
      }
    }

    /// <summary>
    /// Gets the ObservedDataTableElementManager object for this ObservedDataElement instance
    /// </summary>
    public ObservedDataTableElementManager ObservedDataTableElementManager
    {
      
      get
      {
        // Created with argument 10 on first access, so this property never returns null.
        if (m_ObservedDataTableElementManager == null)
        {
          m_ObservedDataTableElementManager = new ObservedDataTableElementManager(10);
        }
        return m_ObservedDataTableElementManager;
      }
    }

    /// <summary>
    /// Gets or sets the label associated with this observed data
    /// </summary>
    public override string Label
    {
      
      get
      {
        return m_Label;
      }
      set
      {
        m_Label = value;
      }
    }

    public double TimeFromStart
    {
      
      get
      {
        return m_TimeFromStart;
      }
      set
      {
        m_TimeFromStart = value;
      }
    }

    public UnitConversionManager.UnitIndex TimeUnit
    {
      
      get
      {
        return m_TimeUnit;
      }
      set
      {
        m_TimeUnit = value;
      }
    }

    public string TimeFormat
    {
      
      get
      {
        return m_TimeFormat;
      }
      set
      {
        m_TimeFormat = value;
      }
    }
    
    public DimensionType YDimension
    {
      
      get
      {
        return m_YDimension;
      }
      set
      {
        m_YDimension = value;
      }
    }

    public string YFormatter
    {
      
      get
      {
        // The lookup runs only once: it sets name, id and YDimension from the formatter found,
        // then marks the formatter fixed.
        if (!FormatterFixed)
        {
          if (this.ReadStorageVersion > 5) 
          {
            // For version 6 the stored number is a position in UnmodifiedFormatters, not a
            // NumericFormatterId. For example, a stored 3 finds the standard formatter at index 3,
            // and that formatter's NumericFormatterId replaces the 3. A position with no entry
            // gives null, and nf.Name then throws NullReferenceException.
            NumericFormatter nf = (NumericFormatter)IdToFormatterNameMap[this.m_intYFormatterId];
            this.m_YFormatter = nf.Name;
            this.m_intYFormatterId = nf.NumericFormatterId;
            this.YDimension = (DimensionType)nf.Dimension.EnumValue;
          }
          else
          {
            // For version 5 or lower only the name was stored, so the formatter is found by name
            // among the unmodified standard formatters.
            NumericFormatter nf = (NumericFormatter)NameToFormatterMap[m_YFormatter];
            this.m_YFormatter = nf.Name;
            this.m_intYFormatterId = nf.NumericFormatterId;
            this.YDimension = (DimensionType)nf.Dimension.EnumValue;
          }
          this.FormatterFixed = true;
        }
        return m_YFormatter;
      }
      set
      {
        m_YFormatter = value;
      }
    }

    public int YFormatterId
    {
      
      get
      {
        // This runs the same resolution as the YFormatter getter, so whichever property is read
        // first does the lookup.
        if (!FormatterFixed)
        {
          if (this.ReadStorageVersion > 5)
          {
            NumericFormatter nf = (NumericFormatter)IdToFormatterNameMap[this.m_intYFormatterId];
            this.m_YFormatter = nf.Name;
            this.m_intYFormatterId = nf.NumericFormatterId;
            this.YDimension = (DimensionType)nf.Dimension.EnumValue;
          }
          else
          {
            NumericFormatter nf = (NumericFormatter)NameToFormatterMap[m_YFormatter];
            this.m_YFormatter = nf.Name;
            this.m_intYFormatterId = nf.NumericFormatterId;
            this.YDimension = (DimensionType)nf.Dimension.EnumValue;
          }
          this.FormatterFixed = true;
        }
        return m_intYFormatterId;
      }
      set
      {
        m_intYFormatterId = value;
        // While the formatter is unresolved, only the id is stored. When it is resolved, the name
        // comes from the Elements()-based map keyed by NumericFormatterId.
        if (FormatterFixed)
        {
          NumericFormatter nf = (NumericFormatter)IndexToFormatterNameMap[value];
          m_YFormatter = nf.Name;
        }
      }
    }

    public UnitConversionManager.UnitIndex YUnit
    {
      
      get
      {

        return m_YUnit;
      }
      set
      {
        m_YUnit = value;
      }
    }

    public bool ShowSeriesLine
    {
      
      get
      {
        return m_ShowSeriesLine;
      }
      set
      {
        m_ShowSeriesLine = value;
      }
    }

    public bool ShowSeriesAsLine
    {
      
      get
      {
        return m_boolShowSeriesAsLine;
      }
      set
      {
        m_boolShowSeriesAsLine = value;
      }
    }
    
    public bool PlotMissingValues
    {
      
      get
      {
        return m_PlotMissingValues;
      }
      set
      {
        m_PlotMissingValues = value;
      }
    }

    /// <summary>
    /// This is a setting stream that can be used to hold any settings information associated with
    /// this observed data element. This Stream also gets persisted within the observed boundary condition.
    /// </summary>
    public Stream SettingsStream
    {
      
      get
      {
        return m_SettingStream;
      }
      set
      {
        m_SettingStream = value;
      }
    }

    public IList TimeValues
    {
      // Read-only, but ReadTimeValues swaps in a new list object, so a reference held from before
      // that call no longer follows this element.
      get
      {
        return m_TimeValues;
      }
    } 

    public IList YValues
    {
      get
      {
        return m_YValues;
      }
    }

    private void ImportImpl(string fileName, char splitChar)
    {
      // A newly constructed DateTimeFormatInfo is culture-independent. Only the time separator and
      // the short time pattern are changed, to match the current culture and TimeFormat.
      DateTimeFormatInfo dtfi = new DateTimeFormatInfo();
      dtfi.TimeSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
      dtfi.ShortTimePattern = GetDateTimeFormat();
      // Only a placeholder: the first parsed line overwrites it before it is used.
      DateTime firstDateTime = DateTime.Now;
      bool haveFirstDT = false; 

      using (StreamReader sr = new StreamReader(fileName))
      {
        String line = sr.ReadLine();
        // Reading stops at the first empty line or at end of file, and any lines after a blank one
        // are ignored.
        while (line != "" && line != null)
        {
          // Only the first two fields are used. A line with no delimiter throws
          // IndexOutOfRangeException, and a bad time or number throws FormatException. Rows added
          // before the failure stay in the table.
          string[] lineArr = line.Split(splitChar);

          // The first line sets the base time. It is parsed again below, so the first row always
          // gets 0 hours.
          if (!haveFirstDT)
          {
            firstDateTime = DateTime.Parse(lineArr[0], dtfi, DateTimeStyles.AllowWhiteSpaces);
            haveFirstDT = true; 
          }

          // Example: a first line at 08:00:00 and a later one at 09:30:00 give 1.5 hours. A time
          // earlier than the first gives a negative value.
          double hours = ConvertDateToHours(
            firstDateTime,
            DateTime.Parse(lineArr[0], dtfi, DateTimeStyles.AllowWhiteSpaces));

          double y = double.Parse(lineArr[1], NumberStyles.Any, dtfi);

          // Add appends an empty row and returns its index. The row is fetched by that index to
          // fill Time and Y. Rows follow any rows already in the table.
          int index = ObservedDataTableElementManager.Add();

          ObservedDataTableElement observedDataElement = (ObservedDataTableElement)ObservedDataTableElementManager.ElementAt(index);
          observedDataElement.Time = hours;
          observedDataElement.Y = y;

          line = sr.ReadLine();
        } 
      }
    }

    private string GetDateTimeFormat()
    {
      // If TimeFormat is null or empty, the current culture's short time pattern is used.
      if ((TimeFormat == "") || (TimeFormat == null)) 
      {
        return CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
      }
      else
      {
        return TimeFormat;
      }
    }

    private double ConvertDateToHours(DateTime firstDateTime, DateTime dateTime)
    {
      // TotalHours is fractional, so 45 minutes gives 0.75.
      return dateTime.Subtract(firstDateTime).TotalHours; 
    }

    public void ReadLabel(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      Label = aisxws.ReadStringAttribute("Label", string.Empty);
    }

    public void ReadTimeFromStart(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      m_TimeFromStart = aisxws.ReadDoubleAttribute("TimeFromStart", 0.0d);
    }

    public void ReadTimeUnit(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      // Enum values are stored as ints. An absent attribute gives Hours.
      m_TimeUnit = (UnitConversionManager.UnitIndex)aisxws.ReadIntAttribute("TimeUnit", (int)UnitConversionManager.UnitIndex.Hours);
    }

    public void ReadTimeFormat(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      m_TimeFormat = aisxws.ReadStringAttribute("TimeFormat", "HH:mm:ss");
    }

    public void ReadYDimension(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      m_YDimension = (DimensionType)aisxws.ReadIntAttribute("YDimension", (int)DimensionType.Flow);
    }

    public void ReadYFormatter(Syrofen.Support.Storage.IStorageXmlReadStream aisxws, int graphElementManagerVersion)
    {
      this.ReadStorageVersion = graphElementManagerVersion;
      // Versions above 6 store both the id and the name under YFormatter and YFormatterName, as
      // WriteYFormatter does, so nothing needs resolving. Version 6 stores only a number, and
      // older versions store only a name under YFormatter. Both of these defer the lookup to the
      // getters.
      if (graphElementManagerVersion > 6)
      {
        m_intYFormatterId = aisxws.ReadIntAttribute("YFormatter", 0);
        m_YFormatter = aisxws.ReadStringAttribute("YFormatterName", string.Empty);
        FormatterFixed = true;
      }
      else if (graphElementManagerVersion > 5)
      {
        int nfId = aisxws.ReadIntAttribute("YFormatter", 0);
        m_intYFormatterId = nfId;
        FormatterFixed = false;
      }
      else
      {
        string nfName = aisxws.ReadStringAttribute("YFormatter", string.Empty);
        m_YFormatter = nfName;
        FormatterFixed = false;
      }
    }
    
    public void ReadYUnit(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      // When the attribute is absent, the default is UnitIndex.Hours.
      m_YUnit = (UnitConversionManager.UnitIndex)aisxws.ReadIntAttribute("YUnit", (int)UnitConversionManager.UnitIndex.Hours);
    }

    public void ReadShowSeriesLine(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      m_ShowSeriesLine = aisxws.ReadBooleanAttribute("ShowSeriesLine", DEFAULT_SHOW_SERIES_LINE);
    }

    public void ReadShowSeriesAsLine(Syrofen.Support.Storage.IStorageXmlReadStream aisxws, bool showSeriesLine)
    {
      // The default here is the ShowSeriesLine value just read, so files without this attribute
      // get the same flag for both.
      m_boolShowSeriesAsLine = aisxws.ReadBooleanAttribute("ShowSeriesAsLine", showSeriesLine);
    }

    public void ReadPlotMissingValues(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      m_PlotMissingValues = aisxws.ReadBooleanAttribute("PlotMissingValues", DEFAULT_PLOT_MISSING_VALUES);
    }

    public void ReadTimeValues(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      // Reads a count, then attributes TimeValue_0, TimeValue_1 and so on, named with
      // invariant-culture numbers. A missing value reads as 0.
      int count = aisxws.ReadIntAttribute("TimeValues_Count", 0);
      m_TimeValues = new DoubleCollection(count);
      for (int index = 0; index < count; index++)
      {
        double value = aisxws.ReadDoubleAttribute("TimeValue_" + index.ToString(CultureInfo.InvariantCulture), 0);
        m_TimeValues.Add(value);
      }
    }

    public void ReadYValues(Syrofen.Support.Storage.IStorageXmlReadStream aisxws)
    {
      int count = aisxws.ReadIntAttribute("YValues_Count", 0);
      m_YValues = new DoubleCollection(count);
      for (int index = 0; index < count; index++)
      {
        double value = aisxws.ReadDoubleAttribute("YValue_" + index.ToString(CultureInfo.InvariantCulture), 0);
        m_YValues.Add(value);
      }
    }

    public void WriteLabel(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("Label", Label);
    }

    public void WriteTimeFromStart(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("TimeFromStart", TimeFromStart);
    }

    public void WriteTimeUnit(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("TimeUnit", (int)TimeUnit);
    }

    public void WriteTimeFormat(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("TimeFormat", TimeFormat);
    }

    public void WriteYDimension(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("YDimension", (int)YDimension);
    }

    public void WriteYFormatter(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      // Both name and id are written, so a later read takes the branch for versions above 6 if the
      // stream reports such a version.
      aisxws.WriteAttribute("YFormatterName", YFormatter);
      aisxws.WriteAttribute("YFormatter", YFormatterId);
    }

    public void WriteYUnit(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("YUnit", (int)YUnit);
    }

    public void WriteShowSeriesLine(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("ShowSeriesLine", ShowSeriesLine);
    }

    public void WriteShowSeriesAsLine(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("ShowSeriesAsLine", ShowSeriesAsLine);
    }

    public void WritePlotMissingValues(Syrofen.Support.Storage.IStorageXmlWriteStream aisxws)
    {
      aisxws.WriteAttribute("PlotMissingValues", PlotMissingValues);
    }


    #region initialize map functionality.

    private void InitializeMap()
    {
      // Only standard formatters are mapped, keyed by NumericFormatterId. Assigning through the
      // indexer lets a later duplicate id overwrite an earlier one.
      if (NumericPresentationManager != null)
      {
        IList list = NumericPresentationManager.Elements();
        for (int i = 0; i < list.Count; i++)
        {
          NumericFormatter nf = (NumericFormatter)list[i];
          if (nf.IsStandardFormatter)
            IndexToFormatterNameMap[nf.NumericFormatterId] = nf;
        }
      }
    }

    private void InitializeNameToNFIndexMap()
    {
      if (NumericPresentationManager != null)
      {
        IList list = NumericPresentationManager.Elements();
        for (int i = 0; i < list.Count; i++)
        {
          NumericFormatter nf = (NumericFormatter)list[i];
          if (nf.IsStandardFormatter)
            NameToFormatterIndexMap[nf.Name] = nf;
        }
      }
    }

    private void InitializeFormatterMap()
    {
      if (NumericPresentationManager != null && NumericPresentationManager.UnmodifiedFormatters() != null && NumericPresentationManager.UnmodifiedFormatters().Count > 0)
      {
        IList list = NumericPresentationManager.UnmodifiedFormatters();
        for (int i = 0; i < list.Count; i++)
        {
          NumericFormatter nf = (NumericFormatter)list[i];
          if (nf.IsStandardFormatter)
            IdToFormatterNameMap.Add(i, nf);
        }
      }
    } 

    private void InitializeNameToNFMap()
    {
      if (NumericPresentationManager != null && NumericPresentationManager.UnmodifiedFormatters() != null && NumericPresentationManager.UnmodifiedFormatters().Count > 0)
      {
        IList list = NumericPresentationManager.UnmodifiedFormatters();
        for (int i = 0; i < list.Count; i++)
        {
          NumericFormatter nf = (NumericFormatter)list[i];
          if (nf.IsStandardFormatter)
            NameToFormatterMap.Add(nf.Name, nf);
        }
      }
    } 

    private NumericPresentationManager NumericPresentationManager
    {
      get
      {
        return m_npm;
      }
    }

    private IDictionary IndexToFormatterNameMap
    {
      get
      {
        if (m_mapNFIndexToName == null)
        {
          // Sized from the current element count and filled once. Later changes to the manager's
          // formatters are not picked up.
          m_mapNFIndexToName = new System.Collections.Hashtable(NumericPresentationManager.Elements().Count);
          InitializeMap();
        }
        return m_mapNFIndexToName;
      }
    }

    private IDictionary NameToFormatterIndexMap
    {
      get
      {
        if (m_mapNameToNFIndex == null)
        {
          m_mapNameToNFIndex = new System.Collections.Hashtable(NumericPresentationManager.Elements().Count);
          InitializeNameToNFIndexMap();
        }
        return m_mapNameToNFIndex;
      }
    }

    private IDictionary IdToFormatterNameMap
    {
      get
      {
        if (m_mapNFIdToName == null)
        {
          m_mapNFIdToName = new System.Collections.Hashtable(NumericPresentationManager.UnmodifiedFormatters().Count);
          InitializeFormatterMap();
        }
        return m_mapNFIdToName;
      }
    }

    private IDictionary NameToFormatterMap
    {
      get
      {
        if (m_mapNameToNF == null)
        {
          m_mapNameToNF = new System.Collections.Hashtable(NumericPresentationManager.UnmodifiedFormatters().Count);
          InitializeNameToNFMap();
        }
        return m_mapNameToNF;
      }
    }

    #endregion

    private int ReadStorageVersion
    {
      get { return m_intVersionRead; }
      set { m_intVersionRead = value; }
    }

    /// <summary>
    /// Defaults to true, so a new element that was not read from storage never runs the lazy
    /// lookup.
    /// </summary>
    private bool FormatterFixed
    {
      get { return m_boolFixed; }
      set { m_boolFixed = value; }
    }

  }
}
