/*
 * Presents a check-box list of storm durations for the wizard, backed by a duration element
 * manager: each row's label is its Duration value and its check state is its Use field. Checking
 * rows, one at a time or all together, sets the manager's SettingsChanged flag and raises change
 * notifications. The constructor subscribes to the manager's ManagerReloaded event and Dispose
 * unsubscribes. The list is reset on each reload and on each format change.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
  public class DurationTableModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
  {
    public DurationTableModel(IObjectListManager amanager, NumericPresentationManager anpm)
    : base("DurationTableModel", amanager, anpm)
    {
      InitializeColumnDefinitions();

      DurationManager.ManagerReloaded += DurationTableModel_ManagerReloaded;
    }

    /// <summary>
    /// Sets Use on every element and flags the settings as changed. It then raises a single reset
    /// with an empty index list, which OnItemsChanged always forwards to the base.
    /// </summary>
    public void CheckItems(bool isChecked)
    {
      for(int i = 0; i < DurationManager.Count; i++)
      {
        ((DurationElement)DurationManager.Elements()[i]).Use = isChecked;
      }

      DurationManager.SettingsChanged = true;

      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    public override void Dispose()
    {
      DurationManager.ManagerReloaded -= DurationTableModel_ManagerReloaded;
      base.Dispose();
    }

    public bool GetCheckedAt(int aposition)
    {
      IPositioningFieldDefinition ifd = FieldDefinitionNamed("Use") as IPositioningFieldDefinition;
      return (bool)ifd.GetValueAt(aposition);
    }

    public int GetIndexOfImageAt(int aposition)
    {
      return 0;
    }

    /// <summary>
    /// The row label is the duration value converted to text.
    /// </summary>
    public string GetRowLabelAt(int aindex)
    {
      IPositioningFieldDefinition ifd = FieldDefinitionNamed("Duration") as IPositioningFieldDefinition;
      return ifd.GetValueAt(aindex).ToString();
    }

    /// <summary>
    /// Writes the check state, flags the settings as changed and always reports success.
    /// </summary>
    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      IPositioningFieldDefinition ifd = FieldDefinitionNamed("Use") as IPositioningFieldDefinition;
      ifd.SetValueAt(aposition, aboolchecked);

      DurationManager.SettingsChanged = true;

      return true;
    }

    /// <summary>
    /// Reports success even though nothing is written.
    /// </summary>
    public bool SetRowLabelAt(int aposition, string alabel)
    {
      // Duration is fixed, it cannot be changed.
      return true;
    }

    public bool SupportsCheckBoxes
    {
      get
      {
        return true;
      }
    }

    public bool SupportsRowLabelEditing
    {
      get
      {
        return false;
      }
    }

    public IList ColumnDefinitions
    {
      get
      {
        if (m_columnDefinitions == null)
        {
          m_columnDefinitions = new System.Collections.ArrayList();
        }

        return m_columnDefinitions;
      }
    }

    public bool SupportsSorting
    {
      get
      {
        return false;
      }
    }

    public bool SupportsColumnReordering
    {
      get
      {
        return false;
      }
    }

    public bool SupportsRowReordering
    {
      get
      {
        return false;
      }
    }

    public bool SupportsRowHeightResizing
    {
      get
      {
        return false;
      }
    }

    public bool SupportsColumnLabelEditing
    {
      get
      {
        return false;
      }
    }

    public bool SupportsColumnWidthResizing
    {
      get
      {
        return true;
      }
    }

    protected override void InitializeFieldDefinitions()
    {
      IField field = DurationManager.Field("Duration");
      this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      field = DurationManager.Field("Use");
      this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
    }

    #region Private propeties.

    private DurationElementManager DurationManager
    {
      get
      {
        return this.ElementManager as DurationElementManager;
      }
    }
    #endregion

    #region Private methods.

    /// <summary>
    /// A reset with no indices notifies the base without setting SettingsChanged.
    /// </summary>
    private void DurationTableModel_ManagerReloaded()
    {
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    private void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Duration"), 12));
    }
    #endregion

    /// <summary>
    /// Empty index lists, as used for resets, always reach the base without setting the flag. A
    /// single index reaches the base only when it is above NO_POSITION, and then the settings are
    /// flagged as changed first. Events with two or more indices are not passed on.
    /// </summary>
    protected override void OnItemsChanged(ItemsChangedEventArgs e)
    {
      if(e.ItemIndices.Count == 0)
      {
        base.OnItemsChanged(e);
      }
      else if(e.ItemIndices.Count == 1)
      {
        int index = (int)e.ItemIndices[0];

        if(index > ElementEditorModelBase.NO_POSITION)
        {
          DurationManager.SettingsChanged = true;
          base.OnItemsChanged(e);
        }
      }
    }

    /// <summary>
    /// After the base handles the format change, a reset is raised so the rows are refreshed with
    /// the new format.
    /// </summary>
    protected override void HandleFormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      base.HandleFormatChanged(aobject, afea);
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));

    }

    #region Private fields.
    System.Collections.IList m_columnDefinitions;
    #endregion
  }
}
