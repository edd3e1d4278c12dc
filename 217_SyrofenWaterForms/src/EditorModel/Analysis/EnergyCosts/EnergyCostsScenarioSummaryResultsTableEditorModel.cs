/*
 * Read-only grid model for the energy cost scenario summary results, built over disconnected data
 * held by an EnergyCostsScenarioSummaryManager. The constructor creates the column list, then
 * builds one read-only field definition per field the manager supports, then one right-aligned
 * column per field definition, in that order. Row labels, formatters and units come from the
 * manager's RowMetaData, so each row can have its own unit, shown in its label. The grid's
 * capabilities are fixed: only column widths and row heights can be resized.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostsScenarioSummaryResultsTableEditorModel :
      DisconnectedDataEditorModelBase, ITableEditorModel, IFlexGridTableEditorModel
  {
    #region Private Member Variables
    /// <summary>
    /// Stored from the constructor and read only through the private property below.
    /// </summary>
    private ICalculationOptionsManager m_calculationOptionsManager;
    private EnergyCostsScenarioSummaryManager m_manager;
    private bool m_isInitialized;
    #endregion

    #region Constructors
	public EnergyCostsScenarioSummaryResultsTableEditorModel(ICalculationOptionsManager calculationOptionsManager,
      int currentScenarioId, EnergyCostsScenarioSummaryManager manager, NumericPresentationManager npm)
	  : base("EnergyCostsScenarioSummaryResultsTableEditorModel", manager, npm)
	{
    m_calculationOptionsManager = calculationOptionsManager;
    m_manager = manager;

		// The column list must exist before InitializeColumnDefinitions adds to it, and the field
		// definitions must be built first, because columns are made from them.
		ColumnDefinitions = new ArrayList();

    InitializeFieldDefinitions();
		InitializeColumnDefinitions();
	}

    #endregion

    /// <summary>
    /// Gets itemized row lable of operational summary
    /// </summary>
    /// <param name="aindex">Index of the row to get the label</param>
    /// <returns>The requested row label</returns>
    public string GetRowLabelAt(int aindex)
    {
      // For example, a row labelled "Energy" whose formatter displays in "kWh" gives "Energy
      // (kWh)".
      string runit = GetDisplayUnitForRow(aindex);

      // aindex must be a valid index into RowMetaData.
      string s = m_manager.RowMetaData[aindex].RowLabel;
      
      return string.Format("{0} ({1})", s, runit);
    }

    public string GetNumericFormatterForRow(int rowIndex)
    {
      // Returns the name of the row's current formatter, which GetDisplayUnitForRow then resolves
      // against this model's NumericPresentationManager.
      return this.m_manager.RowMetaData[rowIndex].CurrentNumericFormatter.Name;
    }

    public string GetDisplayUnitForRow(int rowIndex)
    {
      string nf = GetNumericFormatterForRow(rowIndex);

      NumericFormatter f = this.NumericPresentationManager[nf];

      return f.DisplayUnit.Label;
    }

    #region IDomainElementEditorModelBase Derivation
    public override bool AllowEdit
    {
      get
      {
        return false;
      }
      // Assignments are ignored, so editing stays off.
      set 
      {

      }
    }
    #endregion

    #region IFlexGridTableEditorModel Members
    public int RowHeaderColumnWidthInCharacters
    {
      get
      {
        // Fixed width, in characters, of the row header column that holds the labels with their
        // unit suffix.
        return 28;
      }
    }

    public IList ColumnDefinitions
    {
      get;
      private set;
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
        return true;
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
    #endregion

    #region DataTableEditorModelBase Members
    protected override void InitializeFieldDefinitions()
    {
      // The guard means definitions are added only on the first call; later calls do nothing.
      if (m_isInitialized)
        return;

      FieldCollection fieldCollection = ElementManager.SupportedFields();

      for (int cindex = 0; cindex < fieldCollection.Count; cindex++)
      {
        IField field = fieldCollection[cindex];
        IFieldDefinition fieldDef = null;

        // A field that yields no definition is skipped, so there can be fewer columns than
        // supported fields.
        fieldDef = FieldDefinition.NewFieldDefinition(this, field);

        if (fieldDef != null)
        {
          (fieldDef as FieldDefinitionBase).ReadOnly = true;

          FieldDefinitions.Add(fieldDef);
        }
      }

      m_isInitialized = true;
    }
    #endregion

    private void InitializeColumnDefinitions()
    {
      foreach (IFieldDefinition fieldDef in FieldDefinitions)
      {
        // Each field gets a column of width 15, right-aligned.
        ColumnDefinitions.Add(new ColumnDefinition(fieldDef, 15, ColumnDefinitionHorizontalAlignment.Right));
      }
    }

    #region Private Properties
    private EnergyCostsScenarioSummaryManager EnergyCostScenarioManager
    {
      get
      {
        return m_manager;
      }
    }

    private ICalculationOptionsManager CalculationOptionsManager
    {
      get { return m_calculationOptionsManager; }
    }

    #endregion
  }
}
