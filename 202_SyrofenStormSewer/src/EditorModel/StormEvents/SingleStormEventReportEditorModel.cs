/*
 * Builds a read-only report for a storm event group. The storm events table, an optional graph
 * model and the name of the column that holds each event's series all come from the constructor.
 * NewReportGenerator first adds a section of element details (ID, Label and Notes). For each table
 * row it then adds a details section and a data table, rebuilt by loading that row's nested
 * collection over its start, increment and end times, followed by an optional scatter graph. The
 * three time fields are switched to minutes for the loop and restored in a finally block.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using System.Data;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
  public class SingleStormEventReportEditorModel
    : DomainElementEditorModelBase,
    IReportEditorModelEx,
    IDisposable
  {
    #region Fields
    private CollectionElementTableEditorModelBase m_stormEventsTable;
    private IGraphModel m_stormEventsGraphModel;
    private string m_stringStormEventFieldName;
    #endregion Fields

    #region Constructor(s)
    /// <summary>
    /// The base name is always "DepthIntensityStormEventReportEditorModel". Because ReportTypeKey
    /// returns Name, every instance reports that same key.
    /// </summary>
    public SingleStormEventReportEditorModel(
      int stormEventGroupID,
      int elementTypeID,
      IModelingElementManager manager,
      NumericPresentationManager npm,
      DomainElementEventChannel channel,
      UndoManager undomanager,
      IDomainProject project,
      CollectionElementTableEditorModelBase stormEventsTable,
      IGraphModel stormEventsGraphModel,
      string stormEventFieldName)
      : base("DepthIntensityStormEventReportEditorModel",
      elementTypeID,
      manager,
      npm,
      channel,
      undomanager,
      project)
    {
      // The group id is added before InitializePosition, and the collaborators are stored
      // afterwards.
      ElementIds.Add(stormEventGroupID);
      InitializePosition();

      m_stormEventsTable = stormEventsTable;
      m_stormEventsGraphModel = stormEventsGraphModel;
      m_stringStormEventFieldName = stormEventFieldName;
    }
    #endregion Constructor(s)

    #region Interface Implementations
    /// <summary>
    /// This always throws NotSupportedException, so reports must come from NewReportGenerator.
    /// </summary>
    public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
    {
      throw new NotSupportedException();
    }

    public IReportGenerator NewReportGenerator(int elementId)
    {
      // The title fills the ReportTitle text with the localized support element type name and the
      // element's label. The element id is passed through to the generator.
      IReportGenerator generator = new XtraReportGenerator(
        Name, 
        TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)],
          ElementLabel], 
        0,
        elementId);

      IReportSection section = new XtraReportSection("ElementDetailsSection",
        TextManager.Current["ElementDetailsSection"],
        generator);

      // These names must match the definitions created in InitializeFieldDefinitions.
      section.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
      section.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
      section.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));

      generator.ReportSections.Add(section);

      // get info from the collection table editor model
      ICollectionFieldListManager fieldListManager = StormEventsTable.CollectionFieldListManager;
      // The column named by StormEventFieldName holds one nested collection field list manager per
      // row, which is read inside the loop.
      IField table = fieldListManager.Field(StormEventFieldName);
      IUnitizedField startTimeField = fieldListManager.Field("StormEvent_StartTime") as IUnitizedField;
      IUnitizedField incrementField = fieldListManager.Field("StormEvent_Increment") as IUnitizedField;
      IUnitizedField endTimeField = fieldListManager.Field("StormEvent_EndTime") as IUnitizedField;
      // The start, increment and end values read below are in minutes. For example, if they are
      // stored in seconds, an increment of 300 is read as 5. These field objects belong to the
      // table's field list manager, so the finally block sets their working units back to storage
      // units even if a row throws.
      startTimeField.WorkingUnitIndex = Unit.Minutes.UnitIndex;
      incrementField.WorkingUnitIndex = Unit.Minutes.UnitIndex;
      endTimeField.WorkingUnitIndex = Unit.Minutes.UnitIndex;

      try
      {
        for (int i = 0; i < StormEventsTable.Count; i++)
        {
          IPositioningFieldDefinition labelField =
            StormEventsTable.FieldDefinitionNamed("StormEventsCollection_Label") as
            IPositioningFieldDefinition;

          // Each row gets its own generator whose element id is the row index i. The sections
          // flagged UseGeneratorElementId are tied to that row, while all sections are added to
          // the top-level generator.
          IReportGenerator stormEventGenerator = new XtraReportGenerator(
            StormEventsTable.Name,
            string.Empty,
            0,
            i);

          IReportSection stormEventDetailsSection = new XtraReportSection(
            "StormEventDetails",
            (string)labelField.GetValueAt(i),
            stormEventGenerator);

          stormEventDetailsSection.FieldDefinitions.Add(StormEventsTable.FieldDefinitionNamed("StormEventsCollection_Label"));
          stormEventDetailsSection.FieldDefinitions.Add(StormEventsTable.FieldDefinitionNamed("StormEventsCollection_ReturnEvent"));
          stormEventDetailsSection.FieldDefinitions.Add(StormEventsTable.FieldDefinitionNamed("StormEvent_StartTime"));
          stormEventDetailsSection.FieldDefinitions.Add(StormEventsTable.FieldDefinitionNamed("StormEvent_Increment"));
          stormEventDetailsSection.FieldDefinitions.Add(StormEventsTable.FieldDefinitionNamed("StormEvent_EndTime"));

          // The depth field is shown only for rows whose WasConstructed value is true. The
          // unboxing cast throws if that value is not a bool.
          if ((bool)((IPositioningFieldDefinition)StormEventsTable.FieldDefinitionNamed("StormEvent_WasConstructed")).GetValueAt(i))
            stormEventDetailsSection.FieldDefinitions.Add(StormEventsTable.FieldDefinitionNamed("StormEvent_StormEventDepth"));

          // The comparison is ordinal and case-sensitive, so only the exact column name
          // "StormEventDepths" adds the depth type field.
          if (StormEventFieldName == "StormEventDepths")
            stormEventDetailsSection.FieldDefinitions.Add(StormEventsTable.FieldDefinitionNamed("StormEventDepthType2"));

          stormEventDetailsSection.UseGeneratorElementId = true;
          stormEventDetailsSection.UseGroupHeader = true;

          generator.ReportSections.Add(stormEventDetailsSection);

          // set up the underlying data set.
          IStormEventCollectionFieldListManager stormEventFieldListManager =
            new StormEventCollectionFieldListManager(Manager.DomainDataSet);
          // The first supported field of the row's nested collection is taken as the value column,
          // and its storage unit is passed to Load together with the three times in minutes.
          ICollectionFieldListManager listManager = (ICollectionFieldListManager)table.GetValue(i);
          IField tableField = listManager.SupportedFields()[0];
          stormEventFieldListManager.Load(
            listManager,
            tableField.Name,
            ((IUnitizedField)tableField).StorageUnitIndex,
            startTimeField.GetDoubleValue(i),
            incrementField.GetDoubleValue(i),
            endTimeField.GetDoubleValue(i));

          // The table model always uses the name "StormEventDepths", whatever StormEventFieldName
          // is.
          SingleStormEventTableEditorModel model = new SingleStormEventTableEditorModel(
            stormEventFieldListManager,
            "StormEventDepths",
            NumericPresentationManager);

          ITableReportSection stormEventSection =
            new XtraReportCollectionSection(
            StormEventFieldName,
            (string)labelField.GetValueAt(i),
            stormEventGenerator,
            model)
            {
              DisplayGroupHeader = true,
              UseColumnWidthInCharacters = false,
              UseDataTable = true,
              UseGroupHeader = true,
              WrapTable = false,
              UseGeneratorElementId = true
            };

          generator.ReportSections.Add(stormEventSection);
          
        }

        // The graph is added only when a graph model was supplied. It is a fixed 800 by 600
        // scatter chart with legends, placed after every row's sections.
        if (GraphModel != null)
        {
          IGraphReportSection graphSection = new XtraReportGraphSection(Name,
              string.Empty,
              generator,
              ChartType.Scatter,
              GraphModel,
              false);

          graphSection.CustomSize = true;
          graphSection.GraphWidth = 800;
          graphSection.GraphHeight = 600;
          graphSection.UseLegends = true;
          generator.ReportSections.Add(graphSection);
        }
      }
      finally
      {
        startTimeField.WorkingUnitIndex = startTimeField.StorageUnitIndex;
        incrementField.WorkingUnitIndex = incrementField.StorageUnitIndex;
        endTimeField.WorkingUnitIndex = endTimeField.StorageUnitIndex;
      }
      return generator;
    }

    /// <summary>
    /// Each call returns a new, empty list.
    /// </summary>
    public System.Collections.IList ReportFieldDefinitions()
    {
      return new System.Collections.ArrayList();
    }
    #endregion Interface Implementations

    #region Properties
    public override bool AllowNew { get { return false; } }
    public override bool AllowEdit { get { return false; } }
    public override bool AllowRemove { get { return false; } }

    public string ElementLabel
    {
      // The label is read from the manager for the current ElementId and is used in the report
      // title.
      get { return (string)Manager.ModelingElementField("Label").GetValue(ElementId); }
    }

    public string ReportTypeKey
    {
      get { return Name; }
    }
    #endregion Properties


    #region Methods
    protected override void InitializeElementIds()
    {
      ElementIds = new HmIDCollection();
    }

    protected override void InitializeFieldDefinitions()
    {
      IField field = null;

      field = Manager.ModelingElementField("ElementID");
      // ElementID uses 0 as its default, while Label and Notes use their fields' own defaults.
      FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

      field = Manager.ModelingElementField("Label");
      FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

      field = Manager.ModelingElementField("Notes");
      FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
    }
    #endregion Methods

    #region Map From Constructor Properties
    private CollectionElementTableEditorModelBase StormEventsTable
    {
      get { return m_stormEventsTable; }
    }

    private IGraphModel GraphModel
    {
      get { return m_stormEventsGraphModel; }
    }

    private string StormEventFieldName
    {
      get { return m_stringStormEventFieldName; }
    }
    #endregion Map From Constructor Properties

    
  }
}
