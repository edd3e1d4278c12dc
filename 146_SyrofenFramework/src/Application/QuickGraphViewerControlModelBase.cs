/*
 * Builds one quick-graph settings entry for each element type found in the graph defaults manager,
 * fills it with default and common field lists read from the application model, and wraps all
 * entries in a QuickGraphEditorModel whose Position picks the active type. A map from element type
 * ID to settings index lets selection changes and UpdateCommonFields move that position. The
 * constructor subscribes to the domain selection channel (Line and Bar charts only), the domain
 * element channel and the project channel. The handlers re-raise these as this model's own events,
 * and Unsubscribe detaches them. UpdateNewDefault edits the first default field of whichever entry
 * the editor currently points at.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
namespace Syrofen.Framework.Application
{
  public abstract class QuickGraphViewerControlModelBase : GraphViewerControlModelBase
  {
    /// <summary>
    /// Casts amodel to DomainApplicationModel, so any other IApplicationModel fails here with an
    /// InvalidCastException.
    /// </summary>
    public QuickGraphViewerControlModelBase(IApplicationModel amodel, ChartType chartType)
      : base(amodel)
    {
      ChartType = chartType;
      // Each value in both dictionaries is an ArrayList of two parallel lists: index 0 holds field
      // titles and index 1 holds field types, matched by position.
      IDictionary _commonFieldDictionary = ((DomainApplicationModel)(amodel)).CommonGraphFieldsManager.ElementTypeToFieldNamesMap;
      IDictionary _defaultFieldDictionary = ((DomainApplicationModel)(amodel)).GraphDefaultsManager.ElementTypeToFieldNamesMap;
      m_elementTypeIDToPosition = new Dictionary<int, int>();
      m_quickGraphSettingsManager = new QuickGraphSettingsManager();

      //create a new QuickGraphSettings for all possible element types
      //populate its default field list
      int i = 0;
      // Settings are created in the order the defaults dictionary enumerates its keys, and i is
      // the index of the entry just added, so Elements()[i] is used to fetch it back.
      foreach (int _elementTypeID in _defaultFieldDictionary.Keys)
      {
        // Add receives the element type ID wrapped in a one-item object array.
        object[] settingVal = new object[1];
        settingVal[0] = _elementTypeID;
        m_quickGraphSettingsManager.Add(settingVal);
        QuickGraphSettings _quickGraphSettings = (QuickGraphSettings)m_quickGraphSettingsManager.Elements()[i];
        // The field count comes from the titles list, and the types list is read at the same
        // indexes.
        int _defaultFieldsCount = ((ArrayList)((ArrayList)_defaultFieldDictionary[_elementTypeID])[0]).Count;
        string _key = string.Empty;
        string _type = string.Empty;
        string _title = string.Empty;

        ArrayList _defaultFieldsList = new ArrayList();
        for (int j = 0; j < _defaultFieldsCount; j++)
        {
          _title = (string)((ArrayList)((ArrayList)_defaultFieldDictionary[_elementTypeID])[0])[j];
          _type = (string)((ArrayList)((ArrayList)_defaultFieldDictionary[_elementTypeID])[1])[j];
          // The entry key is the TextManager lookup of the title, while the field itself keeps the
          // raw title and type; for title T and type S the field holds key TextManager.Current[T]
          // paired with (T, S).
          _key = Syrofen.Support.Support.TextManager.Current[_title, new string[] { } ];

          QuickGraphCommonField _commonField =
            QuickGraphCommonField.NewCommonField(_elementTypeID,
            new KeyValuePair<string, KeyValuePair<string, string>>(_key, new KeyValuePair<string, string>(_title, _type)));

          _defaultFieldsList.Add(new DictionaryEntryEx(_key, _commonField, DictionaryEntryExStringType.Key));
        }

        ArrayList _commonFieldsList = new ArrayList();
        // Common fields are optional: a type absent from the common dictionary gets an empty
        // common list, and the <All> entry below is only added when the type has common fields
        // listed.
        if (_commonFieldDictionary.Count > 0)
        {
          if (_commonFieldDictionary.Contains(_elementTypeID))
          {
            for(int j = ((ArrayList)((ArrayList)_commonFieldDictionary[_elementTypeID])[0]).Count, j_Temp = 0; j_Temp < j; j_Temp++)
            {
              _title = (string)((ArrayList)((ArrayList)_commonFieldDictionary[_elementTypeID])[0])[j_Temp];
              _type = (string)((ArrayList)((ArrayList)_commonFieldDictionary[_elementTypeID])[1])[j_Temp];
              _key = Syrofen.Support.Support.TextManager.Current[_title, new string[] { } ];
              QuickGraphCommonField _commonField =
                QuickGraphCommonField.NewCommonField(_elementTypeID,
                new KeyValuePair<string, KeyValuePair<string, string>>(_key, new KeyValuePair<string, string>(_title, _type)));
              _commonFieldsList.Add(new DictionaryEntryEx(_key, _commonField, DictionaryEntryExStringType.Key));
            }

            // for SCADA devices, we need to insert a "<ALL>" property at the first place of the
            // both the default field list and the common field list. "<ALL>" does not exist
            // as part of the individual SCADA device field names. It represents graphing ALL
            // known properties for the selected device.
            if (_elementTypeID == 23) // 23 - Scada device ID
            {
              _title = "<All>";
              _type = "";
              _key = Syrofen.Support.Support.TextManager.Current["AllSCADAFields", new string[] { } ];
              QuickGraphCommonField _commonField =
                QuickGraphCommonField.NewCommonField(_elementTypeID,
                new KeyValuePair<string, KeyValuePair<string, string>>(_key, new KeyValuePair<string, string>(_title, _type)));

              // Two separate field instances with the same key, title and type go to index 0 of
              // each list; because this runs before SelectedField is set, <All> becomes the
              // initially selected field.
              _commonFieldsList.Insert(0, new DictionaryEntryEx(_key, _commonField, DictionaryEntryExStringType.Key));


              _commonField =
                QuickGraphCommonField.NewCommonField(_elementTypeID,
                new KeyValuePair<string, KeyValuePair<string, string>>(_key, new KeyValuePair<string, string>(_title, _type)));

              _defaultFieldsList.Insert(0, new DictionaryEntryEx(_key, _commonField, DictionaryEntryExStringType.Key));
            }
          }
        }

        // Records where this type's settings sit, so a type ID can later be turned into an editor
        // position.
        m_elementTypeIDToPosition[_elementTypeID] = i;
        //add the field names to the settings
        ((QuickGraphSettings)m_quickGraphSettingsManager.Elements()[i]).DefaultFieldsList = _defaultFieldsList;
        ((QuickGraphSettings)m_quickGraphSettingsManager.Elements()[i]).CommonFieldsList = _commonFieldsList;
        // With no default fields, SelectedField stays unset, and a selection of this type is
        // reported to listeners as nothing to graph.
        if (_defaultFieldsList.Count > 0)
        {
          ((QuickGraphSettings)m_quickGraphSettingsManager.Elements()[i]).SelectedField = (QuickGraphCommonField)((DictionaryEntryEx)_defaultFieldsList[0]).Value;
        }

        i++;
      }

      // Maps type -1 to position -1, so UpdateCommonFields(-1) moves the editor to position -1;
      // the selection handler returns before consulting the map for -1.
      m_elementTypeIDToPosition[-1] = -1;

      //wrap the QuickGraphSettingsManager in a new editor  
      m_quickGraphEditorModel = new QuickGraphEditorModel(m_quickGraphSettingsManager);

      // Only Line and Bar charts follow the domain selection; other chart types change position
      // only through UpdateCommonFields.
      if (chartType == ChartType.Line
        || chartType == ChartType.Bar )
      {
        DomainApplicationModel.DomainSelectionEventChannel.SelectionChanged += new DomainSelectionChangedHandler(DomainSelectionChangeHandlingMethod);
      }

      DomainApplicationModel.DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);

      ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectChangedHandlingMethod);
      ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectOpenedHandlingMethod);
      ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectClosedHandlingMethod);
    }

    private ChartType ChartType
    {
      get;
      set;
    }

    public event NewItemSelectedHandler NewItemSelected;
    public delegate void NewItemSelectedHandler(object sender, NewItemSelectedEventArgs e);

    public event ProjectChangedHandler ProjectChanged;
    public delegate void ProjectChangedHandler(object sender, ProjectEventArgs e);

    public event ProjectOpenedHandler ProjectOpened;
    public delegate void ProjectOpenedHandler(object sender, ProjectEventArgs e);

    public event ProjectClosedHandler ProjectClosed;
    public delegate void ProjectClosedHandler(object sender, ProjectEventArgs e);

    public event ElementsChangedHandler ElementsChanged;
    public delegate void ElementsChangedHandler(object sender, DomainElementsChangedEventArgs e);

    /// <summary>
    /// Corrects the position the master quick graph editor.
    /// </summary>
    /// <param name="elementTypeID">The element type whose settings become current.</param>
    public void UpdateCommonFields(int elementTypeID)
    {
      //check if the elementId is even graphable
      if (m_elementTypeIDToPosition.ContainsKey(elementTypeID))
      {
        // Type IDs not in the map leave the position unchanged.
        m_quickGraphEditorModel.Position = m_elementTypeIDToPosition[elementTypeID];
      }
    }

    /// <summary>
    /// Detaches each handler the constructor attached; call it before discarding the model so the
    /// shared channels stop invoking it.
    /// </summary>
    public void Unsubscribe()
    {
      DomainApplicationModel.DomainSelectionEventChannel.SelectionChanged -= DomainSelectionChangeHandlingMethod;
      DomainApplicationModel.DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
      ProjectEventChannel.ProjectChanged -= ProjectChangedHandlingMethod;
      ProjectEventChannel.ProjectOpened -= ProjectOpenedHandlingMethod;
      ProjectEventChannel.ProjectClosed -= ProjectClosedHandlingMethod;
    }

    /// <summary>
    /// Replaces entry 0 of the default list for the type at the editor's current Position, which is
    /// the entry the selection handler reports as DefaultField the next time that type is selected.
    /// For the SCADA type this overwrites the &lt;All&gt; entry. The list must already hold an
    /// entry at index 0, and SelectedField is left as it was.
    /// </summary>
    public void UpdateNewDefault(QuickGraphCommonField newDef)
    {
      QuickGraphSettings qgs = (QuickGraphSettings)m_quickGraphSettingsManager.Elements()[QuickGraphEditorModel.Position];
      DictionaryEntryEx newDefault = new DictionaryEntryEx(newDef.CommonField.Key, newDef, DictionaryEntryExStringType.Key);
      qgs.DefaultFieldsList[0] = newDefault;
    }

    public QuickGraphEditorModel QuickGraphEditorModel
    {
      get { return m_quickGraphEditorModel; }
    }

    public QuickGraphSettingsManager QuickGraphSettingsManager
    {
      get { return m_quickGraphSettingsManager; }
    }

    /// <summary>
    /// Fires when an element is selected.
    /// </summary>
    /// <param name="selectionSetItemCollection">The selection.</param>
    protected void DomainSelectionChangeHandlingMethod(object sender, DomainSelectionChangedEventArgs selectionSetItemCollection)
    {
      // Except when the type is -1, every path raises NewItemSelected, and null arguments tell
      // listeners that nothing graphable is selected.
      NewItemSelectedEventArgs args = new NewItemSelectedEventArgs();

      //check if there is only one selected item
      if (selectionSetItemCollection.SelectionSetItems.Count == 1 &&
        selectionSetItemCollection.SelectionSetItems.CountIds() == 1)
      {
        int _elementId = selectionSetItemCollection.SelectionSetItems[0].Ids[0];
        int _elementTypeID = selectionSetItemCollection.SelectionSetItems[0].ElementTypeId;

        // Type -1 returns without raising any event, so listeners keep their current item.
        if (_elementTypeID == -1)
        {
          return;
        }

        m_elementTypeID = _elementTypeID;
        //check if the elementId is even graphable
        if (m_elementTypeIDToPosition.ContainsKey(m_elementTypeID))
        {
          m_quickGraphEditorModel.Position = m_elementTypeIDToPosition[m_elementTypeID];
          args.ElInfoDict[_elementId] = _elementTypeID;
          args.ElementId = _elementId;
          args.ElementTypeID = _elementTypeID;
          // Position has already moved to this type even when it then reports null for lack of
          // default fields.
          if (((QuickGraphSettings)m_quickGraphSettingsManager.Elements()[QuickGraphEditorModel.Position]).DefaultFieldsList.Count == 0)
          {
            OnNewItemSelected(this, null);
            return;
          }
          DictionaryEntryEx _defaultField =
              (DictionaryEntryEx)((QuickGraphSettings)m_quickGraphSettingsManager.Elements()[QuickGraphEditorModel.Position]).DefaultFieldsList[0];

          // Any value other than a QuickGraphCommonField in the first default entry throws
          // InvalidOperationException instead of being reported.
          if (!(_defaultField.Value is QuickGraphCommonField))
            throw new InvalidOperationException();

          args.DefaultField = (QuickGraphCommonField)_defaultField.Value;
          OnNewItemSelected(this, args);
        }
        else
        {
          OnNewItemSelected(this, null);
        }
      }
      else
      {
        OnNewItemSelected(this, null);
      }
    }

    /// <summary>
    /// Re-raises the project channel's change with this model as sender.
    /// </summary>
    protected void ProjectChangedHandlingMethod(object sender, ProjectEventArgs args)
    {
        ProjectChangedHandler projectChanged = ProjectChanged;
        if (projectChanged != null)
        {
            ProjectChanged(this, args);
        }
    }

    /// <summary>
    /// Unlike the forwarding handlers, this passes the given sender through unchanged.
    /// </summary>
    protected void OnNewItemSelected(object sender, NewItemSelectedEventArgs args)
    {
        NewItemSelectedHandler newItemSelected = NewItemSelected;
        if (newItemSelected != null)
        {
            NewItemSelected(sender, args);
        }
    }

    protected void ProjectOpenedHandlingMethod(object sender, ProjectEventArgs args)
    {
      ProjectOpenedHandler projectOpened = ProjectOpened;
      if (projectOpened != null)
      {
        ProjectOpened(this, args);
      }
    }

    protected void ProjectClosedHandlingMethod(object sender, ProjectEventArgs args)
    {
      ProjectClosedHandler projectClosed = ProjectClosed;
      if (projectClosed != null)
      {
        ProjectClosed(this, args);
      }
    }

    /// <summary>
    /// Re-raises domain element changes with this model as sender.
    /// </summary>
    protected void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
    {
      var h = ElementsChanged;
      if (h != null)
        h(this, e);
    }

    /// <summary>
    /// Last element type other than -1 from a single-ID selection, stored whether or not it is
    /// graphable.
    /// </summary>
    private int m_elementTypeID;
    private QuickGraphEditorModel m_quickGraphEditorModel;
    private QuickGraphSettingsManager m_quickGraphSettingsManager;
    /// <summary>
    /// Element type ID to settings index, which is also the editor Position value; it also holds
    /// the entry -1 to -1.
    /// </summary>
    private IDictionary<int, int> m_elementTypeIDToPosition;

  }
}
