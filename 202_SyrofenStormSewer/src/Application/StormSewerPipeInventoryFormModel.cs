/*
 * Keeps one pipe inventory table editor model per conduit shape, built on demand through the
 * editor model factory and stored in a Hashtable keyed by the shape's int value. HasData checks
 * every ConduitShapeType for a table with more than one row, building missing tables only for that
 * check. NewReportModel wraps any given table in a single-section report. Dispose releases all
 * cached tables and drops the map.
 */
namespace Syrofen.StormSewer.Application
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using Syrofen.Support.User;
  using Syrofen.Support.Support;

  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Windows.Forms.Application;


  using Syrofen.StormSewer.EditorModel;

  using Syrofen.Framework.Application;

  using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;

  using Syrofen.Support.Library;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Support;
  using Syrofen.Support.Support;
  using Syrofen.Framework.Windows.Forms.Forms;
  using Syrofen.Framework.Windows.Forms.Support;
  using Syrofen.StormSewer.EditorModel.Collections;
  using Syrofen.Drawing.Control.Application;

  public class StormSewerPipeInventoryFormModel : SyrofenFormModel
  {
    #region StormSewerPipeInventoryFormModel
    public StormSewerPipeInventoryFormModel(IApplicationModel aapplicationModel) 
                  : base("StormSewerPipeInventoryFormModel", aapplicationModel)
    { 
    }

    #endregion StormSewerPipeInventoryFormModel

    #region IDisposable Members

    public override void Dispose()
    {
      // Entries with a null value are skipped; every other cached table is disposed before the map
      // reference is dropped.
      foreach (DictionaryEntry dictionaryEntry in TableModelMap)
      {
        if (dictionaryEntry.Value != null)
          ((StormSewerPipeInventoryTableEditorModel)dictionaryEntry.Value).Dispose();
      }
      m_tableModelMap = null;
      base.Dispose();
    }
    #endregion

    #region New_Members



    /// <summary>
    /// Builds one generator, named from this form model's Name and Label, holding a single table
    /// section over tableModel. The section has no page break or group header, uses borders and
    /// character column widths, and wraps. The generator is then wrapped in a generic report model
    /// for the current project. The returned model is not disposed here.
    /// </summary>
    public IReportModel NewReportModel(ITableEditorModel tableModel, MeasureStringDelegate measureStringDelegate)
    {
      IReportGenerator reportGenerator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(Name, Label, 0, 0);
      ITableReportSection tableReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(Name, this.Label, reportGenerator, tableModel);
      tableReportSection.AddPageBreak = false;
      tableReportSection.DisplayGroupHeader = false;
      tableReportSection.UseBorders = true;
      tableReportSection.UseColumnWidthInCharacters = true;
      tableReportSection.UseGroupHeader = false;
      tableReportSection.WrapTable = true;
      reportGenerator.ReportSections.Add(tableReportSection);

      ReportGeneratorCollection sectionCollection = new ReportGeneratorCollection();
      sectionCollection.Add(reportGenerator);

      IReportModel reportModel = new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, sectionCollection);
      ((ReportModelBase)reportModel).MeasureStringDelegate = measureStringDelegate;
      return reportModel;
    }

    public bool HasData()
    {
      ArrayList builtForCheck = new ArrayList();
      try
      {
        // The cast to int[] relies on ConduitShapeType having int as its underlying type. Shapes
        // not yet cached are recorded before the lookup, so the finally block releases only what
        // this call built.
        int[] tableTypes = (int[])Enum.GetValues(typeof(ConduitShapeType));
        for (int i = 0; i < tableTypes.Length; i++)
        {
          if (!TableModelMap.Contains(tableTypes[i]))
            builtForCheck.Add(tableTypes[i]);
          // A table counts as having data only when its Count is above one; a count of 0 or 1 does
          // not. The first shape that passes ends the loop with true.
          if (NewStormSewerPipeInventoryTableEditorModelFor(tableTypes[i]).Count > 1)
            return true;
        }
        return false;
      }
      finally
      {
        // Runs on every exit, including the early return. Only the table models built for this
        // check are disposed and removed, so a later call to NewStormSewerPipeInventoryTableEditorModelFor
        // builds fresh ones for those shapes.
        foreach (int conduitShape in builtForCheck)
        {
          if (TableModelMap[conduitShape] != null)
            ((StormSewerPipeInventoryTableEditorModel)TableModelMap[conduitShape]).Dispose();
          TableModelMap.Remove(conduitShape);
        }
      }
    }
      /// <param name="conduitShape">Syrofen.Framework.Support.ConduitShapeType</param>
    public StormSewerPipeInventoryTableEditorModel NewStormSewerPipeInventoryTableEditorModelFor(int conduitShape)
    {
      // The model for each shape is created once and then reused until Dispose clears the map or
      // HasData removes a model it built only for its check.
      if (!TableModelMap.Contains(conduitShape))
      {
        // Values are cast back to StormSewerPipeInventoryTableEditorModel when read, so the map
        // must hold only that type.
        TableModelMap.Add(conduitShape, ((StormSewerEditorModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorModelFactory).NewStormSewerPipeInventoryTableEditorModel(conduitShape));
      }
      return (StormSewerPipeInventoryTableEditorModel)TableModelMap[conduitShape];
    }


    #endregion

    #region Properties



    /// <summary>
    /// Lazily creates the Hashtable. This means the map is recreated after Dispose has set the
    /// field to null.
    /// </summary>
    private IDictionary TableModelMap
    {
      get
      {
        if (m_tableModelMap == null)
        {
          m_tableModelMap = new Hashtable();
        }
        return m_tableModelMap;
      }
    }
    #endregion

    #region Class_Data

    #region IDictionary_<object(ConduitShapeType),::Syrofen.StormSewer.EditorModel.Collections.StormSewerPipeInventoryTableEditorModel>_m_tableModelMap


    private IDictionary m_tableModelMap = null;
    #endregion

    #endregion
  }
}
