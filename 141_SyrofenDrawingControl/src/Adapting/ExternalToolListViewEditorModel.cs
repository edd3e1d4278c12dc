using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Adapting
{
  /// <summary>Applies the IListViewEditorModel interface to the ExternalToolEditorModel.</summary>
  public class ExternalToolListViewEditorModel
      : ExternalToolEditorModel, IListViewEditorModel
  {
    //---[ Constructor ]----------------------------------------------------
    /// <summary>Initializes a new instance.</summary>
    public ExternalToolListViewEditorModel(ExternalToolElementManager manager,
        NumericPresentationManager numericPresentationManager)
      : base(manager, numericPresentationManager)
    {

      // Runs after the base constructor, so the field definitions are already built and
      // FieldDefinitionNamed("Label") can find them.
      InitializeColumnDefinitions();

    }

    //---[ IListViewEditorModel Overrides ]---------------------------------
#region IListViewEditorModel Overrides
    /// <summary>Supports CheckBoxes in ListViewEditor.</summary>
    public bool SupportsCheckBoxes
    {
      get{return false;}
    }

    /// <summary>Supports row label editing.</summary>
    public bool SupportsRowLabelEditing
    {
      get{return AllowEdit;}
    }

    /// <summary>Sets the Label property for the row identified by the row index.</summary>
    public bool SetRowLabelAt(int aposition, string alabel)
    {
        // The row position is used directly as the manager index, so row order must match the
        // manager's element order.
        IEditLabeled ie = ((ExternalToolElementManager)ElementManager).ElementAt(aposition);
        ie.Label = alabel;
        // Always reports success. An out-of-range position throws instead of returning false.
        return true;
    }

    /// <summary>Gets the indexOfImage for the row.</summary>
    public int GetIndexOfImageAt(int aposition)
    {
      // Rows have no per-row image or check state, which matches SupportsCheckBoxes being false.
      return 0;
    }

    /// <summary>Gets the checked state at the row index.</summary>
    public bool GetCheckedAt(int aposition)
    {
      return false;
    }

    /// <summary>Sets the checked state at the row index.</summary>
    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      // Returns false so callers know the checked state was not stored.
      return false;
    }

    /// <summary>Supports column sorting.</summary>
    public bool SupportsSorting
    {
      get{return false;}
    }

    /// <summary>Supports column reordering.</summary>
    public bool SupportsColumnReordering
    {
      get{return false;}
    }

    /// <summary>Supports row reordering.</summary>
    public bool SupportsRowReordering
    {
      // Rows can be reordered while column sorting stays off, so the visible order is the
      // manager's order.
      get{return true;}
    }

    /// <summary>Supports row height resizing.</summary>
    public bool SupportsRowHeightResizing
    {
      get{return true;}
    }

    /// <summary>Supports column label editing.</summary>
    public bool SupportsColumnLabelEditing
    {
      get{return false;}
    }

    /// <summary>Supports column width resizing.</summary>
    public bool SupportsColumnWidthResizing
    {
      get{return true;}
    }

    public IList ColumnDefinitions
    {
      get { return m_ColumnDefinitions; }
    }

    #endregion

    //---[ Table Overrides ]------------------------------------------------
#region Table Overrides
    /// <summary>Gets the Label at the row.</summary>
    public string GetRowLabelAt(int aposition)
    {
        return ((ExternalToolElementManager)ElementManager).ElementAt(aposition).Label;
    }

    //---[ Column Definitions ]---------------------------------------------
    protected void InitializeColumnDefinitions()
    {
      // Clears first so a repeated call does not add duplicate columns.
      m_ColumnDefinitions.Clear();
      // The single column shows the Label field with a width value of 20.
      m_ColumnDefinitions.Add(
          new ColumnDefinition(FieldDefinitionNamed("Label"), 20)
          );
    }
    #endregion

    #region Attributes

    private ArrayList m_ColumnDefinitions = new ArrayList();

    #endregion

  }
}
