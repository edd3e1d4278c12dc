/*
 * Builds the editable table of simulation events, where each row holds a use flag plus a start and
 * end date and time. Before any field is defined, it sets the column defaults of the in-memory
 * data table from the current project's calculation options, so new rows begin on the analysis
 * period. If reading those options throws, all four defaults fall back to one fixed date. The
 * start and end date fields each carry an extra command that opens a picker dialog, and the value
 * chosen there is written into both the date field and the time field for that end of the event.
 */
using System;
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
    public class EventsCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        #region constructors
        public EventsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {            
        }
        #endregion

        #region Overrides
        protected override void InitializeFieldDefinitions()
        {
            // This runs first so the data table's column defaults are in place before any field
            // definition is built.
            InitializeDefaults();

            AddNewDomainFieldDefinition("EventsCollection_Use", FieldDefinitionType.DomainFieldDefinition);
            
            // Only the date fields get a picker command, because HandleEdit sets the paired time
            // field from the same picked value.
            DomainDateTimeFieldDefinition dt = AddDateTimeDefinition("EventsCollection_StartDate", DateTimeFormat.Date);
            dt.ExtraEditCommands.Add(new CommandItem("SelectStartDateTime", new SimpleCommand(new CommandDelegate(this.HandleEditStart))));
            AddDateTimeDefinition("EventsCollection_StartTime", DateTimeFormat.Time);
            dt = AddDateTimeDefinition("EventsCollection_EndDate", DateTimeFormat.Date);
            dt.ExtraEditCommands.Add(new CommandItem("SelectEndDateTime", new SimpleCommand(new CommandDelegate(this.HandleEditStop))));
            AddDateTimeDefinition("EventsCollection_EndTime", DateTimeFormat.Time);            
        }

        private void InitializeDefaults()
        {
            InMemoryCollectionFieldListManagerBase imcflm = CollectionFieldListManager as InMemoryCollectionFieldListManagerBase;
            try
            {
                // The options record to read is identified by the default of the
                // CalculationOptionsID column and kept in _CalcOptionsID.
                _CalcOptionsID = (int)imcflm.DataTable.Columns["CalculationOptionsID"].DefaultValue;
                IDomainDataSet dds = GetDataSet();
                DateTime bd = (DateTime)StormSewerHelperLibrary.GetCalcOptionsValue(dds, _CalcOptionsID, "BaseDate", UnitConversionManager.UnitIndex.None);
                DateTime ast = (DateTime)StormSewerHelperLibrary.GetCalcOptionsValue(dds, _CalcOptionsID, "AnalysisStartTime", UnitConversionManager.UnitIndex.None);
                
                DateTime aeTime, aeDate; 
                DurationTypeEnum durType = (DurationTypeEnum)StormSewerHelperLibrary.GetCalcOptionsValue(dds, _CalcOptionsID, "DurationType", UnitConversionManager.UnitIndex.None);
                // With an explicit end, the end date and time are read straight from the options.
                // Otherwise the end is the start plus the duration.
                if (durType == DurationTypeEnum.EndDateEndTime)
                {
                    aeDate = (DateTime)StormSewerHelperLibrary.GetCalcOptionsValue(dds, _CalcOptionsID, "SwmmCalcOptionsType_AnalysisEndDate", UnitConversionManager.UnitIndex.None);
                    aeTime = (DateTime)StormSewerHelperLibrary.GetCalcOptionsValue(dds, _CalcOptionsID, "SwmmCalcOptionsType_AnalysisEndTime", UnitConversionManager.UnitIndex.None);
                }
                else
                {
                    double dur = (double)StormSewerHelperLibrary.GetCalcOptionsValue(dds, _CalcOptionsID, "EpsType_Duration", UnitConversionManager.UnitIndex.None); // seconds
                    // The start is the base date's calendar day combined with the analysis start
                    // time's clock. For example, day D with a start time of 06:30:00 and a
                    // duration of 7200 gives 08:30:00 on day D.
                    DateTime startTs = new DateTime(bd.Year, bd.Month, bd.Day, ast.Hour, ast.Minute, ast.Second);
                    // One DateTime feeds both end defaults, since each date or time column default
                    // is set as a full DateTime.
                    aeDate = aeTime = startTs.AddSeconds(dur);                    
                }
                
                SetDefaultDateTime(imcflm.DataTable, "EventsCollection_StartDate", bd);
                SetDefaultDateTime(imcflm.DataTable, "EventsCollection_StartTime", ast);
                SetDefaultDateTime(imcflm.DataTable, "EventsCollection_EndDate", aeDate);
                SetDefaultDateTime(imcflm.DataTable, "EventsCollection_EndTime", aeTime);
            }
            catch
            {
                // Any exception above, such as a failed cast of an option value, ends here and
                // sets all four defaults to the same midnight date.
                DateTime defaultDt = new DateTime(2000, 1, 1);
                SetDefaultDateTime(imcflm.DataTable, "EventsCollection_StartDate", defaultDt);                
                SetDefaultDateTime(imcflm.DataTable, "EventsCollection_StartTime", defaultDt);
                SetDefaultDateTime(imcflm.DataTable, "EventsCollection_EndDate", defaultDt);
                SetDefaultDateTime(imcflm.DataTable, "EventsCollection_EndTime", defaultDt);

            }
        }
        /// <summary>
        /// Sets the value that new rows of the data table receive in the named column.
        /// </summary>
        void SetDefaultDateTime(DataTable dataTable, String fieldLabel, DateTime defaultVal)
        {
            dataTable.Columns[fieldLabel].DefaultValue = defaultVal;
        }
        /// <summary>
        /// Walks from the collection's application model to the current project's domain data set,
        /// which is where the calculation options are read from.
        /// </summary>
        private IDomainDataSet GetDataSet()
        {
            IProjectApplicationModel pam = this.CollectionArguments.ApplicationModel as IProjectApplicationModel;
            IDomainProject project = pam.ProjectManager.CurrentProject as IDomainProject;

            return project.DomainDataSet;
        }
        /// <summary>
        /// Creates a date/time definition seeded with the field's default, applies the display
        /// format and registers it. It returns the definition so callers can attach extra commands.
        /// </summary>
        DomainDateTimeFieldDefinition AddDateTimeDefinition(string fieldName, DateTimeFormat format)
        {
            IEditField ief = CollectionFieldListManager.Field(fieldName) as IEditField;
            DomainDateTimeFieldDefinition rtn = new DomainDateTimeFieldDefinition(this, ief, fieldName, ief.DefaultValue);
            rtn.Format = format;
            this.FieldDefinitions.Add(rtn);
            return rtn;
        }

        void HandleEditStart()
        {
            HandleEdit("Pick Start Date...", "EventsCollection_StartDate", "EventsCollection_StartTime");
        }
        void HandleEditStop()
        {
            HandleEdit("Pick Stop Date...", "EventsCollection_EndDate", "EventsCollection_EndTime");
        }
        /// <summary>
        /// Opens the picker on the current date value. Only when the dialog returns OK is the
        /// chosen DateTime written to both the date field and the time field, so cancelling leaves
        /// both unchanged.
        /// </summary>
        void HandleEdit(string label, string dateFieldLabel, string timeFieldLabel)
        {
            DateTime originalDateTime = (DateTime)DomainFieldDefinitionNamed(dateFieldLabel).Value;
            DateTimePickinForm form = new DateTimePickinForm(label, originalDateTime);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK) 
            {
                ((DomainFieldDefinition)this.FieldDefinitionNamed(dateFieldLabel)).Value = form.DateSelected;  
                ((DomainFieldDefinition)this.FieldDefinitionNamed(timeFieldLabel)).Value = form.DateSelected;
            }
        }

        DomainFieldDefinition DomainFieldDefinitionNamed(String fieldName)
        {
            return this.FieldDefinitionNamed(fieldName) as DomainFieldDefinition;
        }

        /// <summary>
        /// The use flag gets width 10 and the four date/time columns get 20 each, all found by the
        /// names defined in InitializeFieldDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EventsCollection_Use"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EventsCollection_StartDate"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EventsCollection_StartTime"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EventsCollection_EndDate"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EventsCollection_EndTime"), 20));
        }

        /// <summary>
        /// Set in InitializeDefaults, and it stays -1 if reading the CalculationOptionsID default
        /// throws before the assignment.
        /// </summary>
        int _CalcOptionsID = -1;
        #endregion
    }
}
