/*
 * Supplies a list view with one label column and a check box per row, backed by an alternative
 * type element manager. InitializeFieldDefinitions defines the Label and CreateHierarchy fields.
 * The constructor then adds a single Label column of width 20, so it depends on those field
 * definitions already existing. Check state is read and written through the CreateHierarchy field
 * at a row position. Row labels and columns can't be edited, reordered or sorted; only column
 * width can be resized.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
  public class AlternativeTypeListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
  {
    public AlternativeTypeListViewEditorModel(IObjectListManager amanager, NumericPresentationManager anpm) 
    : base("AlternativeTypeListViewEditorModel", amanager, anpm)
    {
      InitializeColumnDefinitions(); 
    }

    /// <summary>
    /// Reads the CreateHierarchy value at the row position and unboxes it as bool.
    /// </summary>
    public bool GetCheckedAt(int aposition)
    {
      IPositioningFieldDefinition ifd = FieldDefinitionNamed("CreateHierarchy") as IPositioningFieldDefinition;

      return (bool)ifd.GetValueAt(aposition);
    }

    /// <summary>
    /// Every row uses the first image.
    /// </summary>
    public int GetIndexOfImageAt(int aposition)
    {
      return 0;
    }

    /// <summary>
    /// Writes the check state into CreateHierarchy at that position and always reports success.
    /// </summary>
    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      IPositioningFieldDefinition ifd = FieldDefinitionNamed("CreateHierarchy") as IPositioningFieldDefinition;
      ifd.SetValueAt(aposition, aboolchecked);
      return true;
    }

    /// <summary>
    /// Row labels are read-only, matching SupportsRowLabelEditing: nothing is changed and the call
    /// always returns false.
    /// </summary>
    public bool SetRowLabelAt(int aposition, string alabel)
    {
      return false;
    }

    public string GetRowLabelAt(int aindex)
    {
      IPositioningFieldDefinition ifd = FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
      return (string)ifd.GetValueAt(aindex);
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

    /// <summary>
    /// Created on first access, so InitializeColumnDefinitions can add to it from the constructor.
    /// </summary>
    public System.Collections.IList ColumnDefinitions
    {
      get
      {
        if(m_columnDefinitions == null)
        {
          m_columnDefinitions = new System.Collections.ArrayList();
        }

        return m_columnDefinitions;
      }
    }

    public bool SupportsColumnLabelEditing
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

    public bool SupportsColumnWidthResizing
    {
      get
      {
        return true;
      }
    }

    public bool SupportsRowHeightResizing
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

    public bool SupportsSorting
    {
      get
      {
        return false;
      }
    }

    protected override void InitializeFieldDefinitions()
    {
      IField field = AlternativeTypeManager.Field("Label");
      this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      field = AlternativeTypeManager.Field("CreateHierarchy");
      this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
    }

    #region Private properties.
    /// <summary>
    /// Casts the base element manager; the field lookups in InitializeFieldDefinitions need it to
    /// be an AlternativeTypeElementManager.
    /// </summary>
    private AlternativeTypeElementManager AlternativeTypeManager
    {
      get
      {
        return this.ElementManager as AlternativeTypeElementManager;
      }
    }

    private System.Collections.IList m_columnDefinitions;
    #endregion

    #region Private methods.
    private void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 20));
    }
    #endregion
  }
}
