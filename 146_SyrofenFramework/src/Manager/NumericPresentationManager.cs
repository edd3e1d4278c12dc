using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
{
  /// <summary>
  /// NumericPresentationManager
  /// </summary>
  public class NumericPresentationManager : Syrofen.Framework.Support.NumericFormatterEventChannel, 
                                            IObjectListManager, IDisconnectedElementManager, IListManager, IOrderedListManager
  {
    #region Static Methods

    /// <summary>
    /// Initialized
    /// </summary>
    /// <param name="ailistNumericFormatter"></param>
    /// <returns></returns>
    public static
    NumericPresentationManager Initialized(IList ailistNumericFormatter)
    {
      NumericPresentationManager npm = new NumericPresentationManager();

      // to support arcade preferences, we cant' overwrite the FormatterList just as that would symantically
      // be telling the manager to use a pristine format list - not retain existing values.  Since there is not a
      // concept of both persisting the arcade preferences and the arcade preferences separately simultaneously
      //   => in-memory numeric format-types
      //   => persisted user preferences
      //   => arcade static files (not writable)
      //   => write new arcade static files (this would require a new manager semantic that doesn't overwrite the format list)
      //   => built-in defaults
      // we are just going to add missing formatters (overwrite any named item though).
      npm.AddMissingFormatters(ailistNumericFormatter);

      return npm;
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Item
    /// </summary>
    public NumericFormatter this[string astringName]
    {
      get
      {
        // Returns null for an unknown name, since the Hashtable indexer gives null for a missing
        // key; AddMissingFormatters and InitializeFormatters rely on that to decide between adding
        // and updating.
        return (NumericFormatter)FormatterIndex[astringName];
      }
    }

    /// <summary>
    /// AddFormatter
    /// </summary>
    /// <param name="anf"></param>
    public
    void AddFormatter(NumericFormatter anf)
    {
      // The index and the list must stay in step. A second formatter with the same name replaces
      // the index entry but is still appended to the list, so the list can then hold both.
      FormatterIndex[anf.Name] = anf;
      FormatterList.Add(anf);
    }

    /// <summary>
    /// AddMissingFormatters
    /// </summary>
    /// <param name="ailistNumericFormatter"></param>
    public
    void AddMissingFormatters(IList ailistNumericFormatter)
    {
      if(ailistNumericFormatter != null)
      {
        for(int i = 0; i < ailistNumericFormatter.Count; ++i)
        {
          NumericFormatter nfOther = (NumericFormatter)ailistNumericFormatter[i];
          // Matching is by Name only. A listed formatter whose name already exists updates the
          // existing one in place rather than adding a second entry.
          NumericFormatter nfSelf = this[nfOther.Name];
          if(nfSelf == null)
          {
            AddFormatter(nfOther);
          }
          else
          {
            // Unlike InitializeFormatters, this takes only the other formatter's defaults, so
            // values the user has already set are kept.
            nfSelf.InitializeDefaultsFrom(nfOther);
          }
        }
      }
    }

    /// <summary>
    /// Clear
    /// </summary>
    public
    void Clear()
    {
      // Replaces both collections rather than clearing them, so a list handed out earlier by
      // Elements() keeps its old contents and no longer tracks this manager. The unmodified
      // formatters are left as they are.
      m_arraylist = new ArrayList();
      m_hashtable = new Hashtable();
    }

    /// <summary>
    /// Commit
    /// </summary>
    /// <param name="aiIndex"></param>
    /// <returns></returns>
    public
    virtual int Commit(int aiIndex)
    {
      // Each formatter counts as one committed element. Commit() therefore returns Count, which
      // SaveAs needs to be above zero to report success.
      return 1;
    }

    /// <summary>
    /// Main Constructor.  
    /// </summary>
    public NumericPresentationManager()
    {
    }

    /// <summary>
    /// IndexOf
    /// </summary>
    /// <param name="anfFind"></param>
    /// <returns></returns>
    public
    int IndexOf(NumericFormatter anfFind)
    {
      // Compares by reference, so an equal but separate formatter object gives -1.
      int i = -1;
      foreach(NumericFormatter nf in FormatterList)
      {
        ++i;
        if(nf == anfFind)
        {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Attempt to open a file of previously saved numeric formats.  The extension should be .xml.
    /// </summary>
    /// <returns></returns>
    public
    virtual bool LoadFrom(string astringPath)
    {
      XmlNumericPresentationManager pm = XmlNumericPresentationManager.FromPath(astringPath);
      // An empty or unreadable file leaves the current formats unchanged and raises no change
      // notice.
      if(pm.Count > 0)
      {
        // Loaded values overwrite existing formatters with the same name in full; names not yet
        // present are added.
        InitializeFormatters(pm.FormatterList);
        NotifyFormatChanged();
        return true;
      }
      return false;
    }

    /// <summary>
    /// This is called by the underlying presentation formatters holding the numeric presentation (usually by the user).  
    /// </summary>
    public
    void NotifyFormatChanged(int aiIndex)
    {
      // Throws if aiIndex is outside 0..Count-1.
      base.NotifyFormatChanged((NumericFormatter)Elements()[aiIndex]);
    }

    /// <summary>
    /// This is called by the underlying presentation formatters holding the numeric presentation (usually by the user).  
    /// </summary>
    public
    void NotifyFormatChanged()
    {
      NotifyFormatChanged(Elements());
    }

    /// <summary>
    /// Every formatter resets for the given unit system. No change notice is raised here.
    /// </summary>
    public void ResetDefaults(UnitSystem aunitsystem)
    {
      for (int i = 0; i < FormatterList.Count; ++i)
      {
        ((NumericFormatter)FormatterList[i]).ResetDefault(aunitsystem);
      }
    }

    /// <summary>
    /// Writes the current numeric formats to the given file.
    /// </summary>
    /// <returns></returns>
    public
    virtual bool SaveAs(string astringPath, IStorageWriteContext acontext)
    {
      // A fresh XML manager starts empty, so every formatter here is added to it by reference, in
      // list order.
      XmlNumericPresentationManager pm = new XmlNumericPresentationManager(astringPath);
      pm.StorageWriteContext = acontext;

      pm.AddMissingFormatters(FormatterList);

      // True only when at least one formatter was written. An empty list therefore reports
      // failure.
      return 0 < pm.Commit();
    }

    #endregion

    #region IObjectListManager Members

    /// <summary>
    /// Add
    /// </summary>
    /// <returns></returns>
    public
    int Add()
    {
      // Argument order must match Add(object[]): name, unit, format code, digits. The new element
      // is appended, so its index is Count - 1.
      Add(new object[] { "new", Unit.None, "g", 0 });
      return Count - 1;
    }

    /// <summary>
    /// Add
    /// </summary>
    /// <param name="aarrayArgs"></param>
    /// <returns></returns>
    public
    object Add(object[] aarrayArgs)
    {
      // Throws InvalidCastException if an argument has the wrong type, and
      // IndexOutOfRangeException if fewer than four are given.
      NumericFormatter nf = new NumericFormatter(NextId(), (string)aarrayArgs[0], (Unit)aarrayArgs[1], (string)aarrayArgs[2], (int)aarrayArgs[3]);
      AddFormatter(nf);
      return nf;
    }

    /// <summary>
    /// Commit
    /// </summary>
    /// <returns></returns>
    public
    virtual int Commit()
    {
      int iCommitted = 0;
      for(int i = 0; i < Count; ++i)
      {
        iCommitted += Commit(i);
      }
      return iCommitted;
    }

    /// <summary>
    /// Count
    /// </summary>
    public
    int Count
    {
      get
      {
        return FormatterList.Count;
      }
    }

    /// <summary>
    /// Delete
    /// </summary>
    /// <param name="aiIndex"></param>
    public
    void Delete(int aiIndex)
    {
      NumericFormatter nf = (NumericFormatter)FormatterList[aiIndex];
      // Removes the index entry by name before the list entry. When two listed formatters share a
      // name, this also drops the index entry of the one still listed.
      FormatterIndex.Remove(nf.Name);
      FormatterList.RemoveAt(aiIndex);
    }

    /// <summary>
    /// ElementType
    /// </summary>
    public
    Type ElementType
    {
      get
      {
        return typeof(NumericFormatter);
      }
    }

    /// <summary>
    /// SupportedFields
    /// </summary>
    /// <returns></returns>
    public
    virtual FieldCollection SupportedFields()
    {
      // Field order here decides the order of the editable columns.
      FieldCollection iota = new FieldCollection();
      iota.Add(NewIdAttributeModel());
      iota.Add(NewNameAttributeModel());
      iota.Add(NewDisplayUnitAttributeModel());
      iota.Add(NewDecimalDigitsAttributeModel());
      iota.Add(NewFormatCodeAttributeModel());
      // This field also binds the "FormatCode" property, with a choice list narrowed to fixed
      // point.
      iota.Add(NewStationFormatCodeAttributeModel());
      iota.Add(NewLabelAttributeModel());
      iota.Add(NewPlacesAttributeModel());
      iota.Add(NewDateTimeAttributeModel());
      return iota;
    }

    /// <summary>
    /// Attributes
    /// </summary>
    public
    System.Collections.IList Elements()
    {
      return FormatterList;
    }

    /// <summary>
    /// UnmodifiedFormatters
    /// </summary>
    /// <returns></returns>
    public System.Collections.IList UnmodifiedFormatters()
    {
      // This is the live list, not a copy; callers that change it change the manager.
      return UnmodifiedFormatterList;
    }

    #endregion

    #region IListManager Members


    /// <summary>
    /// Insert
    /// </summary>
    /// <param name="position"></param>
    /// <param name="aarrayArgs"></param>
    /// <returns></returns>
    public
      object Insert(int position, object[] aarrayArgs)
    {
      // Arguments are ignored and the new formatter is not added to FormatterIndex, so it cannot
      // be found by name.
      object newElement = NewElement(aarrayArgs);
      m_arraylist.Insert(position, newElement);
      // Must follow the insert, because the attribute models write to the element at this position
      // in the list.
      SetDefaultValues(position);

      return newElement;
    }

    /// <summary>
    /// NewElement
    /// </summary>
    /// <param name="aarrayArgs"></param>
    /// <returns></returns>
    protected
    object NewElement(object[] aarrayArgs)
    {
      return new NumericFormatter();
    }

    /// <summary>
    /// SetDefaultValues
    /// </summary>
    /// <param name="aiPosition"></param>
    private
      void SetDefaultValues(int aiPosition)
    {
      // SupportedFields is calculated field, cache field
      foreach (IField field in SupportedFields())
      {
        // The cast throws if SupportedFields is overridden to return any other IField type.
        ObjectListAttributeModel objectListAttributeModel =
            (ObjectListAttributeModel)field;

        // Fields without a default keep whatever the new NumericFormatter set.
        if (objectListAttributeModel.DefaultValue != null)
        {
          objectListAttributeModel.SetValue(aiPosition,
              objectListAttributeModel.DefaultValue);
        }
      }
    }

    #endregion

    #region Instance Members - Properties

    /// <summary>
    /// FormatterIndex
    /// </summary>
    protected
      virtual Hashtable FormatterIndex
    {
      get
      {
        return m_hashtable;
      }
      set
      {
        m_hashtable = value;
      }
    }

    /// <summary>
    /// FormatterList
    /// </summary>
    protected
      ArrayList FormatterList
    {
      get
      {
        return m_arraylist;
      }
      set
      {
        m_arraylist = value;
      }
    }

    /// <summary>
    /// Allows component hosts to query the list of new formatters loaded by default.
    /// </summary>
    protected Hashtable UnmodifiedFormatterIndex
    {
      get
      {
        return m_unmodifiedFormattersMap;
      }
    }

    /// <summary>
    /// UnmodifiedFormatterList
    /// </summary>
    protected ArrayList UnmodifiedFormatterList
    {
      get
      {
        return m_unmodifiedFormatters;
      }
    }

    #endregion

    #region Instance Members - Methods

    /// <summary>
    /// NextId
    /// </summary>
    /// <returns></returns>
    protected
    int NextId()
    {
      // Starting at -1 gives 0 for an empty list. Ids with gaps, such as 0, 3, 7, give 8; ids
      // freed by Delete are not reused.
      int iMaximumId = -1;
      foreach(NumericFormatter nf in FormatterList)
      {
        iMaximumId = Math.Max(iMaximumId, nf.NumericFormatterId);
      }
      return iMaximumId + 1;
    }

    /// <summary>
    /// InitializeFormatters
    /// </summary>
    /// <param name="ailistNumericFormatter"></param>
    private
    void InitializeFormatters(IList ailistNumericFormatter)
    {
      for(int i = 0; i < ailistNumericFormatter.Count; ++i)
      {
        NumericFormatter nfOther = (NumericFormatter)ailistNumericFormatter[i];
        NumericFormatter nfSelf = this[nfOther.Name];
        if(nfSelf == null)
        {
          AddFormatter(nfOther);
        }
        else
        {
          // Here the loaded formatter's values replace the existing ones in full, not just the
          // defaults.
          nfSelf.InitializeFrom(nfOther);
        }
      }
    }

    /// <summary>
    /// AddUnmodifiedFormatter - This is useful for when reading arcade model templates 
    /// or user preferences, we add any missing serialized numeric formatters
    /// during application intialization.  Client GUIs can map the "changed" formatters to
    /// preferences or present a changed formatter'ed list for comparison.
    /// </summary>
    /// <param name="anf"></param>
    internal void AddUnmodifiedFormatter(NumericFormatter anf)
    {
      // The first formatter with a given name wins; later ones with the same name are ignored.
      if (!UnmodifiedFormatterIndex.ContainsKey(anf.Name))
      {
        UnmodifiedFormatterIndex[anf.Name] = anf;
        UnmodifiedFormatterList.Add(anf);
      }
    }

    /// <summary>
    /// NewDecimalDigitsAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewDecimalDigitsAttributeModel()
    {
      // Digits must pass the Positive range check.
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("NumericFormatter.DecimalDigits", typeof(int),
              "formatterDigits", Unit.None, Support.NumericRangeValidater.Positive(), "displayPrecision"),
          this,
          "DecimalDigits");
    }

    /// <summary>
    /// NewLabelAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewLabelAttributeModel()
    {
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("NumericFormatter.Label", typeof(string), "label"),
          this,
          "Label");
    }

    /// <summary>
    /// NewDisplayUnitAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewDisplayUnitAttributeModel()
    {
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("NumericFormatter.DisplayUnit", typeof(Unit),
              "unit", Unit.None, Support.ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "unit"),
          this,
          "DisplayUnit");
    }

    /// <summary>
    /// NewFormatCodeAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewFormatCodeAttributeModel()
    {
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("NumericFormatter.FormatCode", typeof(string),
              "formatterFormatCode", Unit.None, Support.ChoiceValidaterFactory.Current.FromString("valuesMappedOnly, e, scientific, f, fixedPoint, g, generalformat, n, number"), "format"),
          this,
          "FormatCode");
    }

    /// <summary>
    /// NewStationFormatCodeAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewStationFormatCodeAttributeModel()
    {
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("NumericFormatter.StationFormatCode", typeof(string),
              "formatterFormatCode", Unit.None, Support.ChoiceValidaterFactory.Current.FromString("valuesMappedOnly, f, fixedPoint"), "format"),
          this,
          "FormatCode");
    }

    /// <summary>
    /// NewIdAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewIdAttributeModel()
    {
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("NumericFormatter.NumericFormatterId", typeof(int), "id"),
          this,
          "NumericFormatterId");
    }

    /// <summary>
    /// NewNameAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewNameAttributeModel()
    {
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("NumericFormatter.Name", typeof(string), "name"),
          this,
          "Name");
    }

    /// <summary>
    /// NewPlacesAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewPlacesAttributeModel()
    {
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("NumericFormatter.Places", typeof(int),
              "places", Unit.None, Support.NumericRangeValidater.Positive(), "places"),
          this,
          "Places");
    }

    /// <summary>
    /// NewDateTimeAttributeModel
    /// </summary>
    /// <returns></returns>
    private IField NewDateTimeAttributeModel()
    {
      return new ObjectListAttributeModel(
          new DisconnectedAttributeDefinition("DateTimeNumericFormatter.DateTimeFormatForBinding",
          typeof(int), "datetimeformat", Unit.None, Support.ChoiceValidaterFactory.Current.None(), "datetimeformat"),
          this,
          "DateTimeFormatForBinding");
    }

    #endregion

    #region Instance Data

    private ArrayList m_arraylist = new ArrayList();
    private Hashtable m_hashtable = new Hashtable();

    /// <summary>
    /// Supports binding scenarios where formatters are added in addition to updated values such as date-time.
    /// </summary>
    private Hashtable m_unmodifiedFormattersMap = new Hashtable();

    /// <summary>
    /// Supports binding scenarios where formatters are added in addition to updated values such as date-time.
    /// </summary>
    private ArrayList m_unmodifiedFormatters = new ArrayList();

    #endregion
  }
}
