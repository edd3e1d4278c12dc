using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
  /// <summary>
  /// Storage element that writes and reads the formatter list of one NumericPresentationManager,
  /// and merges the default formatter list in after reading.
  /// </summary>
  public class XmlNumericPresentationManagerStorageElement : IStorageElement
  {
    #region Fields

    private int m_intId;
    private IList m_ilistNumericFormatter;
    private NumericPresentationManager m_numericpresentationmanager;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of a <see cref="XmlNumericPresentationManagerStorageElement"/>.
    /// </summary>
    /// <param name="aiId">Identifier for this storage element and the <see cref="NumericPresentationManager"/> instance it is associated with.</param>
    /// <param name="anpm"><see cref="NumericPresentationManager"/> instance.</param>
    public XmlNumericPresentationManagerStorageElement(int aiId, NumericPresentationManager anpm)
      : this(aiId, anpm, null)
    { }

    /// <summary>
    /// Initializes a new instance of a <see cref="XmlNumericPresentationManagerStorageElement"/>.
    /// </summary>
    /// <param name="aiId">Identifier for this storage element and the <see cref="NumericPresentationManager"/> instance it is associated with.</param>
    ///	<param name="anpm"><see cref="NumericPresentationManager"/> instance.</param>
    ///	<param name="ailistNumericFormatter">List of standard <see cref="NumericFormatter"/> instances.</param>
    public XmlNumericPresentationManagerStorageElement(int aiId, NumericPresentationManager anpm, IList ailistNumericFormatter)
    {
      m_intId = aiId;
      m_numericpresentationmanager = anpm;
      m_ilistNumericFormatter = ailistNumericFormatter;
    }

    #endregion Constructors

    #region IStorageElement implementation

    /// <summary>
    /// Returns the identifier of the <see cref="NumericPresentationManager"/> instance associated with this storage element.
    /// </summary>
    public int Id
    {
      get { return m_intId; }
    }

    /// <summary>
    /// Returns false.
    /// </summary>
    public bool LazyRead
    {
      get { return false; }
    }

    /// <summary>
    /// Returns the name of this storage element, "NumericPresentationManager".
    /// </summary>
    public string Name
    {
      get { return "NumericPresentationManager"; }
    }

    /// <summary>
    /// Returns 2.
    /// </summary>
    public int Version
    {
      get { return 2; }
    }

    /// <summary>
    /// Not implemented.
    /// </summary>
    public void PostRead()
    { }

    /// <summary>
    /// Reads population of the <see cref="NumericPresentationManager"/> instance associated with this storage element.
    /// </summary>
    /// <param name="astream">The source stream.</param>
    /// <param name="aiVersion">The version to which the associated data conforms. Used to determine how to parse.</param>
    public void Read(IStorageReadStream astream, int aiVersion)
    {
      // The manager is emptied first so a read replaces its formatters rather than adding to them;
      // a failed read leaves it empty or partly filled.
      this.NumericPresentationManager.Clear();

      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
      // Sizes the lists and also bounds the loop, so exactly this many formatter elements are
      // read; a count of zero or less reads none and leaves only the defaults.
      int count = xmlStream.ReadIntAttribute("FormatterListCount");

      ArrayList numericFormattersList = new ArrayList(count);
      IDictionary numericFormattersDictionary = new Hashtable(count);

      // A second, untouched copy of what was stored is kept because the merge below changes the
      // shared formatter objects in the first list.
      ArrayList unmodifiedNumericFormattersList = new ArrayList(count);
      IDictionary unmodifiedNumericFormattersDictionary = new Hashtable(count);

      for (; count > 0; count--)
      {
        xmlStream.NextContentNode();
        // Any other element name aborts the whole read, since its attributes could not be parsed
        // correctly.
        if (
          (xmlStream.Name != NUMERIC_FORMATTER_ELEMENT_NAME)
          && (xmlStream.Name != STATION_FORMATTER_ELEMENT_NAME)
          && (xmlStream.Name != DATETIME_FORMATTER_ELEMENT_NAME)
          )
        {
          throw new StorageException(TextManager.Current["hfm.error.StorageExceptionExpectingNumericFormatterElementNameOrStationFormatterElementName",
            new string[] { NUMERIC_FORMATTER_ELEMENT_NAME, STATION_FORMATTER_ELEMENT_NAME, DATETIME_FORMATTER_ELEMENT_NAME }]);
        }

        int iDecimalDigits = xmlStream.ReadIntAttribute("DecimalDigits");
        string strFormatCode = xmlStream.ReadStringAttribute("FormatCode");
        string strName = xmlStream.ReadStringAttribute("Name");
        int iNumericFormatterId = xmlStream.ReadIntAttribute("NumericFormatterId");
        Unit unit = xmlStream.ReadUnitAttribute("DisplayUnit");
        // Elements that lack this attribute are taken as standard formatters.
        bool boolIsStandardFormatter = xmlStream.ReadBooleanAttribute("IsStandardFormatter", true);
        string strLabel = xmlStream.ReadStringAttribute("Label", string.Empty);

        NumericFormatter newnumericformatter;
        if (boolIsStandardFormatter)
        {
          // A stored id is trusted only if the enum name for it still matches the stored name,
          // compared without regard to case.
          if (((StandardNumericFormatters)iNumericFormatterId).ToString().ToLowerInvariant() != strName.ToLowerInvariant())
          {
            //Formatter StandardFormatterId values can change between versions of WaterGEMS and are subject to regression.
            //So check if the StandardFormatterId is still valid based on its name.
            StandardNumericFormatters standardnumericformatters = StandardNumericFormatters.None;
            try
            {
              // Parsing the name ignores case; an unknown name drops the standard flag and keeps
              // the stored id.
              standardnumericformatters = (StandardNumericFormatters)Enum.Parse(typeof(StandardNumericFormatters), strName, true);
            }
            catch
            {
              TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, "The formatter name '" + strName + "' was not found in the standard formatters.  Resetting this formatter as a non-standard formatter.");
              boolIsStandardFormatter = false;
            }

            if (boolIsStandardFormatter)
            {
              iNumericFormatterId = (int)standardnumericformatters;
            }
          }
        }

        if (xmlStream.Name == STATION_FORMATTER_ELEMENT_NAME)
        {
          newnumericformatter = new StationFormatter(iNumericFormatterId, strName, unit, strFormatCode, iDecimalDigits);

          int iPlaces = xmlStream.ReadIntAttribute("Places");
          ((StationFormatter)newnumericformatter).Places = iPlaces;
        }
        else if (xmlStream.Name == DATETIME_FORMATTER_ELEMENT_NAME)
        {
          newnumericformatter = new DateTimeFormatter(iNumericFormatterId, strName, unit, strFormatCode, iDecimalDigits, null);

          int iDateTimeFormat = xmlStream.ReadIntAttribute("DateTimeFormat");
          ((DateTimeFormatter)newnumericformatter).DateTimeFormatForBinding = iDateTimeFormat;
        }
        else
        {
          // Version 1 data read a score formatter's stored unit in place of a unitless one, so
          // that unit is ignored here.
          if (aiVersion == 1 && strName == StandardNumericFormatters.ScoreFormatter.ToString().ToLowerInvariant())
          {
            newnumericformatter = new NumericFormatter(iNumericFormatterId, strName, Unit.UnitlessUnit, strFormatCode, iDecimalDigits, boolIsStandardFormatter, strLabel);
          }
          else
          {
            newnumericformatter = new NumericFormatter(iNumericFormatterId, strName, unit, strFormatCode, iDecimalDigits, boolIsStandardFormatter, strLabel);
          }
        }

        numericFormattersList.Add(newnumericformatter);
        // Hashtable.Add throws on a duplicate name, so two stored formatters with the same name
        // fail the read.
        numericFormattersDictionary.Add(newnumericformatter.Name, newnumericformatter);

        unmodifiedNumericFormattersList.Add(newnumericformatter);
        unmodifiedNumericFormattersDictionary.Add(newnumericformatter.Name, newnumericformatter);
      }

      // Defaults are optional; with no list given, only what was stored is loaded.
      if (DefaultFormatters != null)
      {
        //Iterate over the default formatters to determine of any new formatters we've added and if we need to update our existing formatters
        for (int i = 0; i < DefaultFormatters.Count; i++)
        {
          NumericFormatter defaultformatter = (NumericFormatter)DefaultFormatters[i];
          // A default missing from the workspace is added as the shared default instance itself,
          // not as a copy.
          if (!numericFormattersDictionary.Contains(defaultformatter.Name))
          {
            //New formatter fillin to go with an existing workspace
            defaultformatter.InitializeDefaultsFrom(defaultformatter);
            numericFormattersDictionary.Add(defaultformatter.Name, defaultformatter);
            numericFormattersList.Add(defaultformatter);
          }
          else
          {
            // The formatter found here is the same object held in the unmodified list, so changes
            // below are seen there too.
            NumericFormatter formatter = (NumericFormatter)numericFormattersDictionary[defaultformatter.Name];
            
            //Reset some formatter parameters
            int decimalDigitsDisplay = formatter.DecimalDigits;
            string formatCode = formatter.FormatCode;
            int places = formatter.Places;
            int dateTimeFormat = formatter.DateTimeFormatForBinding;
            Unit displayUnit = defaultformatter.DisplayUnit;
            // The stored display unit is kept only when its dimension still matches the default;
            // otherwise the default unit replaces it.
            if (formatter.DisplayUnit != null && formatter.Dimension == defaultformatter.Dimension)
            {
              displayUnit = formatter.DisplayUnit;
            }

            //Reset user-region based defaults
            formatter.InitializeFrom(defaultformatter);
            // Both resets run before the saved values are assigned back, so user choices win over
            // the defaults.
            formatter.InitializeDefaultsFrom(defaultformatter);

            //Assign back our customizations
            formatter.DecimalDigits = decimalDigitsDisplay;
            formatter.FormatCode = formatCode;
            formatter.Places = places;
            formatter.DateTimeFormatForBinding = dateTimeFormat;
            formatter.DisplayUnit = displayUnit;

            //Update our hashtable
            numericFormattersDictionary[formatter.Name] = formatter;
          }
        }
      }

      //Ensure that we return the formatters in order...
      numericFormattersList.Sort(new NumericFormatterComparer());
      // Both lists are sorted in the same way so the manager receives formatters in a fixed order.
      unmodifiedNumericFormattersList.Sort(new NumericFormatterComparer());

      for (int i = 0; i < numericFormattersList.Count; i++)
      {
        NumericPresentationManager.AddFormatter((NumericFormatter)numericFormattersList[i]);
      }

      //Initialize the NumericPresentationManager with info from this stream.
      for (int i = 0; i < unmodifiedNumericFormattersList.Count; i++)
      {
        NumericPresentationManager.AddUnmodifiedFormatter((NumericFormatter)unmodifiedNumericFormattersList[i]);
      }
    }

    /// <summary>
    /// Rebuilds the manager from the default list alone, then applies the defaults of the given
    /// unit system.
    /// </summary>
    public void ResetDefaults(UnitSystem aunitsystem)
    {
      NumericPresentationManager.Clear();
      NumericPresentationManager.AddMissingFormatters(DefaultFormatters);
      NumericPresentationManager.ResetDefaults(aunitsystem);
    }

    /// <summary>
    /// Writes data in the <see cref="NumericPresentationManager"/> instance associated with this storage element.
    /// </summary>
    /// <param name="astream">The destination stream.</param>
    public void Write(IStorageWriteStream astream)
    {
      IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
      // The count is written before the elements because Read uses it to know how many elements
      // follow.
      xmlStream.WriteAttribute("FormatterListCount", NumericPresentationManager.Elements().Count);

      foreach (NumericFormatter numericformatter in NumericPresentationManager.Elements())
      {
        // The element name is what Read uses to choose the formatter type, so the subclasses must
        // be tested before the plain case.
        if (numericformatter is StationFormatter)
        {
          xmlStream.WriteStartElement(STATION_FORMATTER_ELEMENT_NAME);
        }
        else if (numericformatter is DateTimeFormatter)
        {
          xmlStream.WriteStartElement(DATETIME_FORMATTER_ELEMENT_NAME);
        }
        else
        {
          xmlStream.WriteStartElement(NUMERIC_FORMATTER_ELEMENT_NAME);
        }

        xmlStream.WriteAttribute("DecimalDigits", numericformatter.DecimalDigits);
        xmlStream.WriteAttribute("FormatCode", numericformatter.FormatCode);
        xmlStream.WriteAttribute("Name", numericformatter.Name);
        xmlStream.WriteAttribute("NumericFormatterId", numericformatter.NumericFormatterId);
        xmlStream.WriteAttribute("DisplayUnit", numericformatter.DisplayUnit);
        xmlStream.WriteAttribute("IsStandardFormatter", numericformatter.IsStandardFormatter);
        xmlStream.WriteAttribute("Label", numericformatter.Label);

        // These extra attributes must match what Read expects for each element name.
        if (numericformatter is StationFormatter)
        {
          xmlStream.WriteAttribute("Places", ((StationFormatter)numericformatter).Places);
        }
        else if (numericformatter is DateTimeFormatter)
        {
          xmlStream.WriteAttribute("DateTimeFormat", ((DateTimeFormatter)numericformatter).DateTimeFormatForBinding);
        }

        xmlStream.WriteEndElement();
      }
    }

    #endregion IStorageElement implementation

    #region Private properties

    private IList DefaultFormatters
    {
      get { return m_ilistNumericFormatter; }
    }

    protected NumericPresentationManager NumericPresentationManager
    {
      get { return m_numericpresentationmanager; }
    }

    #endregion Private properties

    #region Private constants

    private static readonly string NUMERIC_FORMATTER_ELEMENT_NAME = "NumericFormatter";
    private static readonly string STATION_FORMATTER_ELEMENT_NAME = "StationFormatter";
    private static readonly string DATETIME_FORMATTER_ELEMENT_NAME = "DateTimeFormatter";

    #endregion Private constants
  }

}
