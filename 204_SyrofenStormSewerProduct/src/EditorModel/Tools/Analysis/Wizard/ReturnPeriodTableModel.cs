/*
 * Shows return period elements as a check-box list with a single ReturnPeriod column, reading and
 * writing through the ReturnPeriod and Use fields of the ReturnPeriodElementManager. Row labels
 * come from ReturnPeriod, and check state is the element's Use flag. Changing a check, or
 * forwarding a change for one valid row, sets the manager's SettingsChanged flag. A manager
 * reload, a format change and a bulk check each raise a reset with an empty index list. The reload
 * handler is attached in the constructor and detached in Dispose.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
  public class ReturnPeriodTableModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
  {

    #region Construction and Destruction

    public ReturnPeriodTableModel(IObjectListManager amanager,
      NumericPresentationManager anpm)
      : base("ReturnPeriodTableModel", amanager, anpm)
    {
      // Looks up the ReturnPeriod field definition, so that definition must already exist when the
      // constructor body runs.
      InitializeColumnDefinitions();
      // The manager holds this handler until Dispose removes it, which keeps this model reachable
      // until then.
      ReturnPeriodManager.ManagerReloaded += ReturnPeriodTableModel_ManagerReloaded;
    }
    #endregion // Construction and Destruction

    #region Overrides

    /// <summary>
    /// Sets Use on every element, then raises one reset for the whole list rather than one event
    /// per row.
    /// </summary>
    public void CheckItems(bool isChecked)
    {
      for (int i = 0; i < ReturnPeriodManager.Count; i++)
      {
        ((ReturnPeriodElement)ReturnPeriodManager.Elements()[i]).Use = isChecked;
      }

      // The empty-index reset below takes OnItemsChanged's pass-through branch, which does not set
      // this flag, so it is set here.
      ReturnPeriodManager.SettingsChanged = true;
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    public override void Dispose()
    {
      ReturnPeriodManager.ManagerReloaded -= ReturnPeriodTableModel_ManagerReloaded;
      base.Dispose();
    }
    #endregion Overrides

    #region ListView Interface

    /// <summary>
    /// Every row uses image index 0.
    /// </summary>
    public int GetIndexOfImageAt(int aposition)
    {
      return 0;
    }

    public string GetRowLabelAt(int aindex)
    {
      IPositioningFieldDefinition fd = (IPositioningFieldDefinition)FieldDefinitionNamed("ReturnPeriod");
      return fd.GetValueAt(aindex).ToString();
    }

    public bool SetRowLabelAt(int aposition, string alabel)
    {
      return true;
    }

    /// <summary>
    /// Check state is the element's Use value, which is expected to be a bool.
    /// </summary>
    public bool GetCheckedAt(int aposition)
    {
      IPositioningFieldDefinition fd =
        (IPositioningFieldDefinition)FieldDefinitionNamed("Use");
      return (bool)fd.GetValueAt(aposition);
    }

    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      IPositioningFieldDefinition fdColumnIndex =
        (IPositioningFieldDefinition)FieldDefinitionNamed("Use");
      fdColumnIndex.SetValueAt(aposition, aboolchecked);
      // Marks the manager's settings as changed so the new Use value is known to differ from what
      // was loaded.
      ReturnPeriodManager.SettingsChanged = true;
      return true;
    }

    public bool SupportsCheckBoxes
    {
      get { return true; }
    }

    public bool SupportsRowLabelEditing
    {
      get { return false; }
    }

    public bool SupportsSorting
    {
      get { return false; }
    }

    public bool SupportsColumnReordering
    {
      get { return false; }
    }

    public bool SupportsRowReordering
    {
      get { return false; }
    }
    #endregion ListView Interface

    #region ITableModel Interface
    
    public bool SupportsRowHeightResizing
    {
      get { return false; }
    }

    public bool SupportsColumnLabelEditing
    {
      get { return false; }
    }

    public bool SupportsColumnWidthResizing
    {
      get { return true; }
    }

    /// <summary>
    /// Created on first access, which happens in InitializeColumnDefinitions during construction.
    /// </summary>
    public IList ColumnDefinitions
    {
      get
      {
        if (m_columnDefinitions == null)
        {
          m_columnDefinitions = new ArrayList();
        }

        return m_columnDefinitions;
      }
    }
    #endregion ITableModel Interface

    #region Private Methods

    protected override void InitializeFieldDefinitions()
    {
      IField field;

      field = ReturnPeriodManager.Field("ReturnPeriod");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      field = ReturnPeriodManager.Field("Use");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
    }

    private void InitializeColumnDefinitions()
    {
      // ReturnPeriod is the only column, and Use appears through the check boxes.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ReturnPeriod"), 15));
    }

    private ReturnPeriodElementManager ReturnPeriodManager
    {
      get
      {
        // Null if the base ElementManager is not a ReturnPeriodElementManager.
        return ElementManager as ReturnPeriodElementManager;
      }
    }

    private void ReturnPeriodTableModel_ManagerReloaded()
    {
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }
    #endregion Private Methods

    #region Protected Methods
    /// <summary>
    /// An empty index list is forwarded unchanged. A single index is forwarded only when it is
    /// above NO_POSITION, and it also sets SettingsChanged; for example, index 3 is forwarded and
    /// flags the change. Lists with two or more indices are not forwarded.
    /// </summary>
    protected override void OnItemsChanged(Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
    {
      if (e.ItemIndices.Count == 0)
      {
        base.OnItemsChanged(e);
        return;
      }

      if (e.ItemIndices.Count == 1)
      {
        int index = (int)e.ItemIndices[0];

        if (index > ElementEditorModelBase.NO_POSITION)
        {
          ReturnPeriodManager.SettingsChanged = true;
          base.OnItemsChanged(e);
        }
      }
    }

    protected override void HandleFormatChanged(object aobject,
      FormatChangeEventArgs afea)
    {
      base.HandleFormatChanged(aobject, afea);
      // After the base class handles the new format, a reset makes the view read every displayed
      // value again.
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,
        new ArrayList()));
    }
    #endregion Protected Methods

    #region Private Member Variables

    private IList m_columnDefinitions;
    #endregion Private Member Variables

  }

}
