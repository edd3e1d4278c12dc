/*
 * Edits observed data series held in an ObservedDataElementManager and offers a fixed set of their
 * properties as fields. InitializeFieldDefinitions makes each property a plain field or a
 * pick-only choice list. The formatter and unit choices are derived from the same row's YDimension
 * value, and only dimensions that have a standard numeric formatter are offered. Import, the unit
 * refreshes and the table editor all act on the element at Position. Commit commits a table editor
 * for that element before the base commit.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;


namespace Syrofen.Drawing.Control.Adapting
{
  public class ObservedDataEditorModel : DisconnectedObjectEditorModelBase 

  {

    #region Fields
    
    /// <summary>
    /// Filled lazily by IdToNameMap, mapping the NumericFormatterId of each standard formatter to
    /// its Name.
    /// </summary>
    private IDictionary m_mapIdToName;

    #endregion

    #region Construction

    public ObservedDataEditorModel(
        ObservedDataElementManager amanager,
        NumericPresentationManager anpm
        ) : base("ObservedDataEditorModel", amanager, anpm)
    {
    }

    #endregion

    #region Interface

    /// <summary>
    /// Delegates to the element at the current Position.
    /// </summary>
    public void Import(ObservedDataImportType importType, string fileName)
    {
      CurrentObservedDataElement.Import(importType, fileName);
    }


    #endregion

    #region Properties

    /// <summary>
    /// Not cached: each read builds a new table editor model, so two reads give two separate
    /// objects.
    /// </summary>
    public ObservedDataTableEditorModel ObservedDataTableEditorModel
    {
      get
      {
        return NewObservedDataTableEditorModel();
      }
    }

    #endregion

    #region Hooks

    protected override string[] ElementProperties
    {
      get
      {
        // TimeUnit is listed here, but InitializeFieldDefinitions gives it no field definition.
        return new string[]  {
          "Label",
          "TimeFromStart",
          "TimeUnit",
          "TimeFormat",
          "YDimension",
          "YFormatterId",
          "YUnit",
          "ShowSeriesLine",
          "ShowSeriesAsLine",
          "PlotMissingValues"
        };
      }
    }

    #region Field Definitions

    protected override void InitializeFieldDefinitions()
    {
      IField f;
      IDictionary map = SupportedAttributeMap();
      f = (IField)map["Label"];
      IFieldDefinition afd = FieldDefinition.NewFieldDefinition(this, f);
      FieldDefinitions.Add(afd); 
     
      f = (IField)map["TimeFromStart"];
      afd = FieldDefinition.NewFieldDefinition(this, f);
      FieldDefinitions.Add(afd); 
      
      f = (IField)map["TimeFormat"];
      // Each choice field is pick-only, shows the DictionaryEntryEx Key and stores its Value.
      afd = ChoiceFieldDefinitionFactory.New(f.Name, this, f, new ChoicesDelegate(HandleTimeFormatList), true);
      ((ChoiceFieldDefinition)afd).PickOnly = true;
      ((ChoiceFieldDefinition)afd).ChoiceDisplayMember = "Key";
      ((ChoiceFieldDefinition)afd).ChoiceValueMember = "Value";
      ((ChoiceFieldDefinition)afd).DoMapping = false;
      
      FieldDefinitions.Add(afd); 
     
      f = (IField)map["YDimension"];
      // The YFormatterId and YUnit choice handlers read this field's value for the same row, so
      // their lists change with the chosen dimension.
      afd = ChoiceFieldDefinitionFactory.New(f.Name, this, f, new ChoicesDelegate(HandleYDimensionList), true);
      ((ChoiceFieldDefinition)afd).PickOnly = true;
      ((ChoiceFieldDefinition)afd).ChoiceDisplayMember = "Key";
      ((ChoiceFieldDefinition)afd).ChoiceValueMember = "Value";
      ((ChoiceFieldDefinition)afd).DoMapping = false;
      
      FieldDefinitions.Add(afd); 
      
      f = (IField)map["YFormatterId"];
      afd = ChoiceFieldDefinitionFactory.New(f.Name, this, f, new ChoicesDelegate(HandleYFormatterList), true);
      ((ChoiceFieldDefinition)afd).PickOnly = true;
      ((ChoiceFieldDefinition)afd).ChoiceDisplayMember = "Key";
      ((ChoiceFieldDefinition)afd).ChoiceValueMember = "Value";
      ((ChoiceFieldDefinition)afd).DoMapping = false;
      
      FieldDefinitions.Add(afd); 

      f = (IField)map["YUnit"];
      afd = ChoiceFieldDefinitionFactory.New(f.Name, this, f, new ChoicesDelegate(HandleYUnitList), true);
      ((ChoiceFieldDefinition)afd).PickOnly = true;
      ((ChoiceFieldDefinition)afd).ChoiceDisplayMember = "Key";
      ((ChoiceFieldDefinition)afd).ChoiceValueMember = "Value";
      ((ChoiceFieldDefinition)afd).ReadOnly = true;
      ((ChoiceFieldDefinition)afd).DoMapping = false;
            
      FieldDefinitions.Add(afd); 
  
      f = (IField)map["ShowSeriesLine"];
      afd = FieldDefinition.NewFieldDefinition(this, f, f.Name);
      FieldDefinitions.Add(afd); 
      
      f = (IField)map["ShowSeriesAsLine"];
      afd = FieldDefinition.NewFieldDefinition(this, f, f.Name);
      FieldDefinitions.Add(afd); 

      f = (IField)map["PlotMissingValues"];
      afd = FieldDefinition.NewFieldDefinition(this, f, f.Name);
      FieldDefinitions.Add(afd);
      
    }

    #region Change Status Methods

    public void RefreshUnitsOnFormatterChanged()
    {
      RefreshUnitsOnFormatterChanged(Position);
    }

      public void RefreshUnitsOnFormatterChanged(int position)
      {
          // Moves Position to the requested row when it differs or when no element is current,
          // then refreshes that element.
          if (CurrentObservedDataElement == null || Position != position)
          {
              Position = position;
          }

          CurrentObservedDataElement.RefreshUnitsOnFormatterChanged();
      }

      public void RefreshFormatterAndUnitDefaults()
      {
          RefreshFormatterAndUnitDefaults(Position);
      }

      public void RefreshFormatterAndUnitDefaults(int position)
      {
          if (CurrentObservedDataElement == null || Position != position)
          {
              Position = position;
          }

          if (CurrentObservedDataElement != null)
          {
              // The element receives this editor's NumericPresentationManager before its formatter
              // and unit defaults are refreshed.
              CurrentObservedDataElement.SetNumericPresentationManager(NumericPresentationManager);
          }

          CurrentObservedDataElement.RefreshFormatterAndUnitDefaults();
    }

    #endregion

    #endregion

    #region Persistence

    public override int Commit()
    {
      // Builds a fresh table editor over the current element, or over an empty table when Position
      // is -1, and commits it before the base commit.
      ObservedDataTableEditorModel.Commit();

      return base.Commit();
    }




    #endregion

    #endregion

    #region Implementation

    #region List Methods

    /// <summary>
    /// Offers four .NET time formats. For example, 14:05:09 shows as 14:05:09, 02:05:09 PM,
    /// 14:05:09 and 2:05:09 PM; 09:05:09 gives 09:05:09 with HH but 9:05:09 with H. The AM/PM text
    /// follows the current culture.
    /// </summary>
    private IList HandleTimeFormatList(IFieldDefinition afd, int aintId)
    {
      IList returnList = new ArrayList(4);
      
      returnList.Add(NewFactoryChoiceListElement(TextManager.Current["TimeSeriesFormatDisplayKey1"], "HH:mm:ss"));
      returnList.Add(NewFactoryChoiceListElement(TextManager.Current["TimeSeriesFormatDisplayKey2"], "hh:mm:ss tt"));
      returnList.Add(NewFactoryChoiceListElement(TextManager.Current["TimeSeriesFormatDisplayKey3"], "H:mm:ss"));
      returnList.Add(NewFactoryChoiceListElement(TextManager.Current["TimeSeriesFormatDisplayKey4"], "h:mm:ss tt"));

      return returnList;
    }

    /// <summary>
    /// A linear search for the standard formatter with the given id; returns null when none
    /// matches.
    /// </summary>
    private NumericFormatter GetFormatter(int id)
    {
      IList elements = NumericPresentationManager.Elements();

      for (int i = 0; i < elements.Count; i++)
      {
        NumericFormatter formatter = (NumericFormatter)elements[i];
        
        if (formatter.IsStandardFormatter && formatter.NumericFormatterId == id)
        {
          return formatter;
        }
      }

      return null;
    }

    private IList HandleYDimensionList(IFieldDefinition afd, int aintId)
    {
      return NewDimensionChoiceList(typeof(DimensionType));
    }

    /// <summary>
    /// aintId is the row whose YDimension is read. Only standard formatters of that dimension,
    /// compared with ==, are kept, and null entries are skipped. Each entry pairs the formatter's
    /// label with its id.
    /// </summary>
    private IList HandleYFormatterList(IFieldDefinition afd, int aintId)
    {
      FieldDefinition d = (FieldDefinition)FieldDefinitionNamed("YDimension");
      Dimension dimension = Dimension.FromEnum((DimensionType)d.GetValueAt(aintId));

      IList allFormatters = NumericPresentationManager.Elements();
      IList filteredFormatters = new ArrayList(allFormatters.Count);

      for (int i = 0; i < allFormatters.Count; i++)
      {
        NumericFormatter formatter = (NumericFormatter)allFormatters[i];

        if (formatter != null && formatter.IsStandardFormatter && formatter.Dimension == dimension)
        {
          filteredFormatters.Add(new DictionaryEntryEx(formatter.Label, formatter.NumericFormatterId, DictionaryEntryExStringType.AfterFormatter));
        }

      }

      return filteredFormatters;
    }

    /// <summary>
    /// Lists the dimension's units in AvailableUnitsSorted order, each labelled with its name and
    /// valued with its unit index from UnitConversionManager; that index is what the YUnit field
    /// stores.
    /// </summary>
    private IList HandleYUnitList(IFieldDefinition afd, int aintId)
    {
      FieldDefinition d = (FieldDefinition)FieldDefinitionNamed("YDimension");
      Dimension dimension = Dimension.FromEnum((DimensionType)d.GetValueAt(aintId));

      IList unitsList = dimension.AvailableUnitsSorted;
      IList choiceList = new ArrayList(unitsList.Count);

      for (int i = 0; i < unitsList.Count; i++)
      {
        choiceList.Add(NewFactoryChoiceListElement(((Unit)unitsList[i]).Label, UnitConversionManager.Current.UnitIndexFor((Unit)unitsList[i])));
      }

      return choiceList;
    }

    private object NewFactoryChoiceListElement(object aoKey, object aoValue)
    {
      return new DictionaryEntryEx(aoKey, aoValue); 
    }

    private IList NewDimensionChoiceList(Type atypeEnum)
    {
      IList availableDimensions = UnitConversionManager.Current.AvailableDimensions();

      IList dimensionChoiceList = new ArrayList(availableDimensions.Count);

      for (int i = 0; i < availableDimensions.Count; i++)
      {
        Dimension d = (Dimension)availableDimensions[i];
 
        // The filter matches HasFormatter with HandleYFormatterList, so any dimension that can be
        // picked yields at least one formatter choice.
        if (HasFormatter(d))
        {
          dimensionChoiceList.Add(NewFactoryChoiceListElement(d.Label, (DimensionType)d.EnumValue));
        }            
      }

      return dimensionChoiceList;
    }

    /// <summary>
    /// Returns at the first standard formatter of the dimension, and false when there is none.
    /// </summary>
    private bool HasFormatter(Dimension adimension)
    {
      IList numericFormatters = NumericPresentationManager.Elements();

      for (int i = 0; i < numericFormatters.Count; i++)
      {
        NumericFormatter nf = (NumericFormatter) numericFormatters[i];

        if (nf.IsStandardFormatter && nf.Dimension == adimension)
        {
          return true;
        }
      }
      return false;
    }

    #endregion

    #region Helper Methods

    private ObservedDataTableEditorModel NewObservedDataTableEditorModel()
    {
      // Position -1 means no element is current, so the table editor gets its own new, empty table
      // manager instead of editing a stored series.
      if (Position == -1)
      {
        // Create editor model with new empty element manager
        //
        return new ObservedDataTableEditorModel(
          new ObservedDataTableElementManager(10),
          NumericPresentationManager
          );
      } else

      // Create editor model using CurrentObservedDataElement for its element manager
      //
      return new ObservedDataTableEditorModel(
        CurrentObservedDataElement, 
        NumericPresentationManager
        );



    }


    /// <summary>
    /// m_mapIdToName is assigned before the loop, so the writes through IdToNameMap find the map
    /// and do not call InitializeMap again. A later formatter with the same id overwrites the
    /// earlier name.
    /// </summary>
    private void InitializeMap()
    {
      IList formatters = NumericPresentationManager.Elements();
      m_mapIdToName = new Hashtable(formatters.Count);

      for (int i = 0; i < formatters.Count; i++)
      {
        NumericFormatter formatter = (NumericFormatter) formatters[i];
        
        if (formatter.IsStandardFormatter)
        {
          IdToNameMap[formatter.NumericFormatterId] = formatter.Name;
        }
      }
    }

    #endregion

    #region Auxillary Properties

    private ObservedDataElementManager ObservedDataElementManager
    {
      get
      {
        return (ObservedDataElementManager)ElementManager;
      }
    }

    private ObservedDataElement CurrentObservedDataElement
    {
      get
      {
        // Read again from Position on each access; no element is cached.
        return (ObservedDataElement) ObservedDataElementManager.ElementAt(Position);
      }
    }

    private IDictionary IdToNameMap
    {
      get
      {
        // Built on first use only, so formatters added to the presentation manager afterwards are
        // not included.
        if (m_mapIdToName == null)
        {
          InitializeMap();
        }

        return m_mapIdToName;
      }
    }

    #endregion
    #endregion

  }

}
