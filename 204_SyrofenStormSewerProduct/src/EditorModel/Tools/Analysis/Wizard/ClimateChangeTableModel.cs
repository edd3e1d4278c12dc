/*
 * Provides an editable one-column table of climate change values for the wizard, backed by a
 * climate change element manager. Rows can be added, edited and removed. Every item change sets
 * the manager's SettingsChanged flag before the base raises the change. Only column width can be
 * resized; rows have no labels and nothing can be sorted or reordered.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
  public class ClimateChangeTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel
  {
    /// <summary>
    /// Columns are set up before the Allow flags. InitializeColumnDefinitions finds the
    /// ClimateChange field definition by name, so that definition must already exist.
    /// </summary>
    public ClimateChangeTableModel(IObjectListManager amanager, NumericPresentationManager anpm)
      : base("ClimateChangeTableModel", amanager, anpm)
    {
      InitializeColumnDefinitions();

      AllowNew = true;
      AllowEdit = true;
      AllowRemove = true;
    }

    /// <summary>
    /// Rows carry no label text.
    /// </summary>
    public string GetRowLabelAt(int aindex)
    {
      return string.Empty;
    }
    
    public bool SupportsRowLabelEditing
    {
      get
      {
        return false;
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
    /// <summary>
    /// Created on first access, so the constructor's column setup can add to it.
    /// </summary>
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

    protected override void InitializeFieldDefinitions()
    {
      IField field = ClimateChangeManager.Field("ClimateChange");
      this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
    }

    #region Private properties
    /// <summary>
    /// Casts the base element manager; both the field lookup and the change flag need it to be a
    /// ClimateChangeElementManager.
    /// </summary>
    private ClimateChangeElementManager ClimateChangeManager
    {
      get
      {
        return this.ElementManager as ClimateChangeElementManager;
      }
    }
    #endregion

    #region Private methods
    private void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ClimateChange"), 18));
    }
    #endregion

    /// <summary>
    /// The flag is set before the base call, so handlers of the base notification run after the
    /// settings are already marked as changed.
    /// </summary>
    protected override void OnItemsChanged(ItemsChangedEventArgs e)
    {
      ClimateChangeManager.SettingsChanged = true;

      base.OnItemsChanged(e);
    }

    #region Private fields.
    private IList m_columnDefinitions;
    #endregion
  }
}
