/*
 * Presents control sets as a table whose rows cannot be added or removed. The constructor loads
 * saved column widths, and SaveColumnWidths writes them back under the same key. Field definitions
 * are built from the element manager's supported fields; the first two feed the row label rather
 * than columns. Global edits go from a field definition back to this model, which marks itself
 * dirty and raises a change event. Sorting either resets to the full list or uses the basic sort,
 * and reports hold one table section built over this model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	/// <summary>
	/// This is a special editor model that mimics the Main Control List, but it always shows Control Sets, 
	/// and does not allow adding or removing items.
	/// </summary>
	public class ControlSetTableEditorModel : SelectableDisconnectedElementEditorModelBase, ITableEditorModel, IDomainElementEditorModel, IGlobalEditTableEditorModel, IReportEditorModelEx
	{
        /// <summary>
        /// Default row header width in characters; it sizes the row header column and is the
        /// fallback width when that column definition is null.
        /// </summary>
        private const int DEFAULTROWHEADERWIDTHINCHARACTERS = 12;
        #region Constructors

		/// <summary>
		/// Initializes a new instance of the ControlSetTableEditorModel class.
		/// </summary>
        public ControlSetTableEditorModel(string astringName, IDisconnectedElementManager amanager,
          NumericPresentationManager anpm, IDomainProject project)
          : base(astringName, amanager, anpm)
		{
            // Project must be set first because the constructor's width read casts it to
            // DomainProjectBase; a project of any other type makes that cast throw
            // InvalidCastException.
            Project = project;
            RowHeaderColumnDefinition = new RowHeaderColumnDefinition(DEFAULTROWHEADERWIDTHINCHARACTERS);

            ((DomainProjectBase)Project).TableWidthsManager.ReadColumnWidths(GetType().FullName, this);
        }

        /// <summary>
        /// Uses the same key as the constructor, the runtime type's full name, so a derived type
        /// keeps its own stored widths.
        /// </summary>
        public void SaveColumnWidths()
        {
            ((DomainProjectBase)Project).TableWidthsManager.WriteColumnWidths(GetType().FullName, this);
        }

        /// <summary>
        /// Joins the values of the first two field definitions for a row; for example 7 and "Pump
        /// A" give "LC7:  Pump A".
        /// </summary>
        public override string GetRowLabelAt(int aindex)
        {
            IPositioningFieldDefinition fdControlNumber = (IPositioningFieldDefinition)FieldDefinitions[0];
            IPositioningFieldDefinition fdLocationNoteLine1 = (IPositioningFieldDefinition)FieldDefinitions[1];
            return @"LC" + fdControlNumber.GetValueAt(aindex) + @":  " + fdLocationNoteLine1.GetValueAt(aindex);
        }

		#endregion

		#region Public Members
		/// <summary>
		/// The number of elements in the list before sorting or filtering was applied. 
		/// </summary>
		/// <returns>Number of unfiltered items.</returns>
		public int UnfilteredCount
        {
			// Counts the manager's ControlToControlSetMap entries rather than ElementIds, so it
			// does not shrink when Count drops under a filter.
			get { return ((ControlSetElementManager)ElementManager).ControlToControlSetMap.Count; }
		}
		#endregion

        #region IGlobalEditTableEditorModel members
        /// <summary>
        /// Applies the operation through the field across the records picked by a fresh filter
        /// context collection. It then raises one MultipleItem change with no item, so listeners
        /// reload everything. ControlSetFieldDefinition.SetValues routes here.
        /// </summary>
        public void SetValues(ISelectableField field, SetValuesOperation operation, object newValue)
        {
            field.SetValues(operation, newValue, NewFilterContextCollection());
            MakeDirty();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.MultipleItem, null));
        }

        public GlobalEditEditorModel NewGlobalEditEditorModel(IFieldDefinition fieldDefinition)
        {
            // The cast succeeds for the definitions this model builds, since
            // ControlSetFieldDefinition implements IDomainFieldDefinition.
            return new GlobalEditEditorModel(NumericPresentationManager, (IDomainFieldDefinition)fieldDefinition, this, UndoManager, new DomainElementEventChannel(), Project);
        }

        #endregion

        #region Public Members
	    public override bool AllowNew
	    {
	        get { return false; }
	        // The setter ignores its value, so adding can never be switched on.
	        set { }
	    }

	    public override bool AllowRemove
	    {
	        get { return false; }
            // Ignored for the same reason as AllowNew: removal stays off.
            set { }
	    }

        public int ElementId
        {
            // Follows the current Position; when Position is -1 the result depends on how
            // ElementIdAt handles that index.
            get { return ElementIdAt(Position); }
        }

        public int ElementTypeID
        {
            get { return 59; }
        }

        public override int Count
        {
            get
            {
                return ElementIds.Count;
            }
        }

        public ColumnDefinition RowHeaderColumnDefinition { get; private set; }

        public int RowHeaderColumnWidthInCharacters
        {
            get
            {
                if (RowHeaderColumnDefinition == null)
                    return DEFAULTROWHEADERWIDTHINCHARACTERS;
                // Clamps to at least one character, so a stored width of 0 gives 1.
                return Math.Max(RowHeaderColumnDefinition.WidthInCharacters, 1);
            }
        }

        public string ElementLabel
        {
            get { return Label; }
        }
		#endregion

        public override void ApplySortFilter()
        {
            // Commits a pending edit and opens a new one, so the sort and filter see committed
            // values.
            if (IsEditStatusModified())
            {
                EndEdit();
                BeginEdit();
            }

            OnBeforeSortAndFilter(EventArgs.Empty);

            //This is the optimized sort and filter
            if (IsNullOrEmpty(SortContext) && IsNullOrEmpty(FilterContext) && SelectedIds == null)
            {
                // With no sort, no filter and no selection, the full id list is rebuilt and the
                // manager's own filter and sort state is cleared instead of running the general
                // sort.
                InitializeElementIds();
                ((ControlSetElementManager)ElementManager).ResetFilterSort();
            }
            else
            {
                BasicSortAndFilterElementIds();
            }

            OnAfterSortAndFilter(EventArgs.Empty);

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.MultipleItem, null));

            //This resets the position correctly considering deleted elements.
            int tempPosition = (Count > 0) ? 0 : -1;
            // Moves to the first row, or to -1 when the list is empty. If Position already has
            // that value, PositionChanged is raised anyway so bound views still refresh after the
            // list changed.
            if (tempPosition != Position)
                Position = tempPosition;
            else
                OnPositionChanged(Position);
        }

        #region Reporting
        /// <summary>
        /// Return a collection of reportable data columns.
        /// </summary>
        public IList ReportFieldDefinitions()
        {
            return new ArrayList();
        }

	    /// <summary>
	    /// Create a report section of all property data for the selected elements.
	    /// </summary>
	    public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
	    {
	        return new ReportSectionCollection();
	    }

        /// <summary>
        /// Create the report generator with a single table section.
        /// </summary>
        public IReportGenerator NewReportGenerator(int elementId)
        {
            // The report has one table section bound to this model. It sizes columns in
            // characters, wraps wide tables, uses borders and leaves out page breaks, group
            // headers and the row header.
            IReportGenerator report = new XtraReportGenerator(Name, Label, 0, 0);

            ITableReportSection detailSection = new XtraReportCollectionSection(Name, Label, report, this);
            detailSection.AddPageBreak = false;
            detailSection.DisplayGroupHeader = false;
            detailSection.UseBorders = true;
            detailSection.UseColumnWidthInCharacters = true;
            detailSection.UseGroupHeader = false;
            detailSection.WrapTable = true;
            detailSection.IncludeRowHeader = false;

            report.ReportSections.Add(detailSection);

            return report;
        }

        public string ReportTypeKey
        {
            get { return Name; }
        }

        #endregion
 
		#region Protected/Private methods and properties

        private IDomainProject Project { get; set; }

        protected override Object ElementAt(int aiIndex)
        {
            // The index goes straight into the manager's Elements() list, so it must match that
            // list's order.
            return ((SelectableObjectListManagerBase)ElementManager).Elements()[aiIndex];
        }

        protected override void InitializeFieldDefinitions()
        {
            FieldCollection fields = ElementManager.SupportedFields();
            for (int i = 0; i < fields.Count; i++)
            {
                ControlSetFieldDefinition fieldDefinition = new ControlSetFieldDefinition(this, fields[i], fields[i].Name);
                // Fields without the "ControlSet_" prefix are made read-only; prefixed fields are
                // flagged for global edit.
                if (!fieldDefinition.Name.StartsWith("ControlSet_"))
                {
                    fieldDefinition.ReadOnly = true;
                }
                else
                {
                    fieldDefinition.SupportsSetValues = true;
                }
                FieldDefinitions.Add(fieldDefinition);
            }
        }

		/// <summary>
		/// Initializes columns used in the control association list.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			// Starts at index 2 because the first two fields make up the row label in
			// GetRowLabelAt and are not shown as columns.
			for (int i = 2; i < FieldDefinitions.Count; i++)
			{
                IFieldDefinition fd = (IFieldDefinition)FieldDefinitions[i];
			    int width = 15;
                string name = fd.Name;
			    // The statement fields get 45 characters and every other column gets 15.
			    if (name == "IfStatement" || name == "ThenStatement")
			    {
			        width = 45;
			    }
				ColumnDefinitions.Add(new ColumnDefinition(fd, width));
			}
		}

        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
        {
            base.HandleValueSet(afielddefinitionbase);

            // Every single-cell change marks the model dirty after the base handling runs.
            MakeDirty();
        }

	    private bool IsFiltered { get; set; }

        /// <summary>
        /// Reads and writes go straight to the attribute model by element id. Read-only status is
        /// per field and ignores the id, and statistics are not supported. Global edits are passed
        /// back to the owning editor model.
        /// </summary>
        internal class ControlSetFieldDefinition : FieldDefinition, IDomainFieldDefinition
        {
            #region Constructors

            public ControlSetFieldDefinition(IElementEditorModel deemb, IField aad, string asName)
                : base(deemb, aad, asName)
            {
            }

            public bool SupportsSetValues
            {
                get { return _supportsSetValues; }
                set { _supportsSetValues = value; }
            }
            private bool _supportsSetValues;


            #endregion

            #region IDomainFieldDefinition Members

            public bool GetReadOnly(int aiId)
            {
                return ReadOnly;
            }

            public double[] GetStatistics(Syrofen.Domain.StatisticType[] types, int elementTypeID, FilterContextCollection activeFilterContext)
            {
                // Always throws, which matches SupportsStatistics returning false.
                throw new NotSupportedException();
            }

            public object GetValue(int aiId)
            {
                return AttributeModel.GetValue(aiId);
            }

            public IDictionary GetValues()
            {
                return AttributeModel.GetValues();
            }

            public void SetValue(int aiId, object aobject)
            {
                ((IEditField)AttributeModel).SetValue(aiId, aobject);
            }

            /// <summary>
            /// Hands the edit to the owning editor model, which applies it to the attribute model
            /// over the current filter contexts.
            /// </summary>
            public void SetValues(SetValuesOperation operation, object newValue)
            {
                ((IGlobalEditTableEditorModel)EditorModel).SetValues(AttributeModel as ISelectableField, operation, newValue);
            }

            public string Validate(int aiId, object aobject)
            {
                // Returning null reports no validation message, so any value passes here.
                return null;
            }

            public int AttributeId
            {
                get { return 1; }
            }

            public Unit StatisticsStorageUnit
            {
                get { return Unit.None; }
            }

            public bool SupportsStatistics
            {
                get { return false; }
            }

            #endregion
        }

	    #endregion
	}
}
