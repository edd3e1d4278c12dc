/*
 * Abstract base for read-only calculation summary grids tied to one scenario and engine type. It
 * stores the active scenario id and engine type name, resolves the scenario on first use, and
 * keeps a column definition list that subclasses fill. New, edit and remove are turned off, only
 * sorting and column width resizing are enabled for the grid, and row labels combine each
 * element's id and label. Subclasses supply field and result attribute lookups, column definitions
 * and report fields. Field definitions are built in the constructor unless
 * DelayInitializeFieldDefinitions is overridden to return true.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.NumericalMethods;


namespace Syrofen.StormSewer.EditorModel.Scenarios
{
    public abstract class CalculationSummaryViewerModelBase : DomainElementEditorModelBase, ITableEditorModel, IFlexGridTableEditorModel, IReportEditorModel
    {
        protected const string TOTALRAINFALLDEPTHFIELD = "TotalRainfallDepthField";
        
        /// <summary>
        /// -1 until the constructor stores the id passed in; it is not changed afterwards.
        /// </summary>
        private int m_intActiveScenarioId = -1;
        private string m_stringEngineTypeName = string.Empty;
        private IScenario m_scenarioActive;
        private IList m_listColumnDefinitions = null;

        public CalculationSummaryViewerModelBase(int aintActiveScenarioId, string astringEngineTypeName, string astringName,
            int aintElementTypeId, IModelingElementManager amanager, 
            NumericPresentationManager anpm, DomainElementEventChannel achannelDomainElements, 
            UndoManager amanagerUndo, IDomainProject project)
            : base(astringName, aintElementTypeId, amanager, anpm, achannelDomainElements, amanagerUndo, project)
        {
            m_intActiveScenarioId = aintActiveScenarioId;
            m_stringEngineTypeName = astringEngineTypeName;


            // The virtual property and InitializeFieldDefinitions run here, before derived
            // constructor bodies, so overrides cannot rely on state those bodies set; a subclass
            // returning true must set IsInitialized and call InitializeFieldDefinitions itself.
            if (!DelayInitializeFieldDefinitions)
            {
                IsInitialized = true;
                InitializeFieldDefinitions();
            }
        }

        /// <summary>
        /// The derived classes must implement this member function.  We can then call Manager.ModelingElementField
        /// to get a reference to the field we're looking into for a specific column, like NodeID or ConduitID, etc.,
        /// instead of calling DomainAttributeNamed(fieldName, TypeName) for every column.
        /// </summary>
        /// <param name="astringFieldName">FieldName not typeName|fieldName</param>
        /// <param name="astringAlternativeTypeName">Placed for "DomainAttributeNamed", but reference implementation
        /// is not in the base classs so this is unused.</param>
        /// <returns>The field that is looked up in the underlying domain data set.  If this does not
        /// exist as is, the class should create a new support element for the "virtual" field that was looked
        /// for.</returns>
        protected virtual IEditField DomainAttributeNamed(string astringFieldName, string astringAlternativeTypeName)
        {
            // Subclasses that call DomainAttributeNamed must override it, or this exception is
            // thrown.
            throw new NotSupportedException("Must override in subclass.");
        }

        protected abstract IEditField AttributeNamed(string astringFieldName);

        protected abstract IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName);

        protected abstract IResultField ResultAttributeNamed(
            string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName);
        
        protected virtual void SetColumnDefinitionCount(int aintCount)
        {
            // A count below 1 falls back to an initial capacity of 16; for example, 0 gives 16.
            if (aintCount < 1)
                aintCount = 16;

            // Replaces any existing list, so column definitions added before this call are
            // dropped.
            m_listColumnDefinitions = new ArrayList(aintCount);
        }
        protected abstract void InitializeColumnDefinitions();

        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }
        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Marks the given field definitions as read-only.
        /// </summary>
        /// <param name="alistFieldDefinitions"></param>
        protected void SetReadOnly(IList alistFieldDefinitions)
        {
            // Each item must be a FieldDefinitionBase or the foreach cast throws
            // InvalidCastException.
            foreach (FieldDefinitionBase cdc in alistFieldDefinitions)
            {
                cdc.ReadOnly = true;
            }
        }
        protected int ActiveScenarioId
        {
            get
            {
                return m_intActiveScenarioId;
            }
        }
        protected IScenarioManager ScenarioManager
        {
            get
            {
                return Manager.DomainDataSet.ScenarioManager;
            }
        }

        protected IScenario ActiveScenario
        {
            get
            {
                // The scenario is looked up once and cached; if the lookup returns null it is
                // repeated on each access.
                if (m_scenarioActive == null)
                {                    
                    m_scenarioActive = 
                        (IScenario)ScenarioManager.Element(ActiveScenarioId); 
                }               
                return m_scenarioActive; 
            }
        }

        protected bool IsInitialized
        {
            get
            {
                return m_boolIsInitialized;
            }
            set
            {
                m_boolIsInitialized = value;
            }
        }
        protected virtual bool DelayInitializeFieldDefinitions
        {
            get
            {
                return false;
            }
        }
        private bool m_boolIsInitialized;
        protected string EngineTypeName
        {
            get { return m_stringEngineTypeName; }
        }
        #region IFlexGridTableEditorModel Members

        public bool SupportsSorting
        {
            get { return true; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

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

        public IList ColumnDefinitions
        {
            get {
                // Created on demand when SetColumnDefinitionCount has not been called.
                if (m_listColumnDefinitions == null) 
                {
                    m_listColumnDefinitions = new ArrayList();
                }
                return m_listColumnDefinitions; 
            }
        }

        public string GetRowLabelAt(int aindex)
        {
            IField iElementId = Manager.ModelingElementField("ElementID");
            IField iField = Manager.ModelingElementField("Label");

            // Both values are read for the element at the given row and passed as the two
            // arguments of the text resource; the label field is cast to string.
            return TextManager.Current["hfe.CalculationSummaryViewerRowLabelAtElementIDValue", 
                  new string[] {iElementId.GetValue(ElementIdAt(aindex)).ToString(), 
                                                (string)iField.GetValue(ElementIdAt(aindex))}]; 
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 15; }
        }

        #endregion IFlexGridTableEditorModel Members
        public string ReportTypeKey
        {
            // Uses the editor model's Name as the report type key.
            get { return this.Name; }
        }
        public abstract string ElementLabel { get; }

        public abstract IList ReportFieldDefinitions();
    }
}
