/*
 * Base for read-only calculation summary viewers: it remembers the scenario id and engine type
 * name, exposes them and the scenario manager to derived types, and answers the grid and report
 * interfaces with fixed settings. Derived types fill FieldDefinitions in
 * InitializeFieldDefinitions. They find edit and result fields through AttributeNamed and the two
 * ResultAttributeNamed overloads, and supply ElementLabel and ReportFieldDefinitions for reports.
 * The constructor runs field initialization at once unless DelayInitializeFieldDefinitions is
 * true; in that case the derived constructor must set IsInitialized and call
 * InitializeFieldDefinitions itself.
 */
#region Using directives

using System;
using System.Collections;
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Hdo = Syrofen.Domain.ModelingObjects;

#endregion

namespace Syrofen.Framework.EditorModel
{
    public abstract class CalculationSummaryViewerModelBase : DomainElementEditorModelBase, IFlexGridTableEditorModel, IReportEditorModel
    {
        #region Protected & Private Constant Fields

        protected const string TOTALRAINFALLDEPTHFIELD = "TotalRainfallDepthField";

        #endregion

        #region Private Fields

        /// <summary>
        /// Both values are set once by the constructor before field initialization can run.
        /// </summary>
        private int m_intActiveScenarioId = -1;
        private string m_stringEngineTypeName = string.Empty;

        #endregion

        #region Private Fields

        /// <summary>
        /// Cached by ActiveScenario on first read.
        /// </summary>
        private IScenario m_scenarioActive;
        /// <summary>
        /// Created empty on the first read of ColumnDefinitions, or replaced by
        /// SetColumnDefinitionCount.
        /// </summary>
        private IList m_listColumnDefinitions;
        /// <summary>
        /// Gate for InitializeFieldDefinitions overrides, which skip all work while it is false.
        /// </summary>
        private bool m_boolIsInitialized;

        #endregion

        #region Constructors

        public CalculationSummaryViewerModelBase(
            int aintActiveScenarioId,
            string astringEngineTypeName,
            string astringName,
            int aintElementTypeId,
            IModelingElementManager amanager,
            NumericPresentationManager anpm,
            DomainElementEventChannel achannelDomainElements,
            UndoManager amanagerUndo,
            IDomainProject project
        )
            : base(astringName, aintElementTypeId, amanager, anpm, achannelDomainElements, amanagerUndo, project)
        {
            // The id and engine name are stored before initialization because
            // InitializeFieldDefinitions overrides read ActiveScenarioId and ActiveScenario.
            m_intActiveScenarioId = aintActiveScenarioId;
            m_stringEngineTypeName = astringEngineTypeName;

            // The virtual InitializeFieldDefinitions runs here, before any derived constructor
            // body, so an override sees only base state; a type that needs its own setup first
            // returns true from DelayInitializeFieldDefinitions.
            if (!DelayInitializeFieldDefinitions)
            {
                IsInitialized = true;
                InitializeFieldDefinitions();
            }
        }

        #endregion // Constructors

        #region AbstractGridTableEditorModel

        #region IFlexGridTableEditorModel Members

        /// <summary>
        /// SupportsSorting
        /// </summary>
        /// <returns></returns>
        public bool SupportsSorting
        {
            // Sorting and column-width resizing are the only grid capabilities turned on;
            // reordering, row resizing and label editing are off.
            get { return true; }
        }

        /// <summary>
        /// SupportsColumnReordering
        /// </summary>
        /// <returns></returns>
        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// SupportsRowReordering
        /// </summary>
        /// <returns></returns>
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// SupportsRowHeightResizing
        /// </summary>
        /// <returns></returns>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        /// <summary>
        /// SupportsColumnLabelEditing
        /// </summary>
        /// <returns></returns>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// SupportsColumnWidthResizing
        /// </summary>
        /// <returns></returns>
        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the column definitions.
        /// </summary>
        /// <value>The column definitions.</value>
        public IList ColumnDefinitions
        {
            get
            {
                // Never returns null: a missing list is replaced by an empty one.
                if (null == m_listColumnDefinitions)
                {
                    m_listColumnDefinitions = new ArrayList();
                }

                return m_listColumnDefinitions;
            }
        }

        /// <summary>
        /// GetRowLabelAt
        /// </summary>
        /// <param name="aindex"></param>
        /// <returns></returns>
        public string GetRowLabelAt(int aindex)
        {
            // Row labels combine the ElementID and Label fields of the element at the row index
            // through the localized template, which gets the id text and the label as its two
            // arguments.
            IField identifierField = this.Manager.ModelingElementField("ElementID");
            IField labelField = this.Manager.ModelingElementField("Label");

            return TextManager.Current["hfe.CalculationSummaryViewerRowLabelAtElementIDValue", new string[] {identifierField.GetValue(ElementIdAt(aindex)).ToString(), (string)labelField.GetValue(ElementIdAt(aindex))}];
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 15; }
        }
        #endregion // IFlexGridTableEditorModel Members

        #endregion // AbstractGridTableEditorModel

        #region Public Method Overrides

        public override bool AllowNew
        {
            get
            {
                // New, edit and remove are all refused, so the summary is read-only at the model
                // level as well as through SetReadOnly.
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

        #endregion // Public Method Overrides        

        #region Protected Methods

        protected void SetReadOnly(IList alistFieldDefinitions)
        {
            // The foreach casts each entry to FieldDefinitionBase, so the list may hold only such
            // definitions.
            foreach (FieldDefinitionBase fieldDefinition in alistFieldDefinitions)
            {
                fieldDefinition.ReadOnly = true;
            }
        }

        /// <summary>
        /// AttributeNamed
        /// </summary>
        /// <param name="astringFieldName"></param>
        /// <returns></returns>
        protected abstract IEditField AttributeNamed(string astringFieldName);

        /// <summary>
        /// Must be implemented by derived type.
        /// </summary>
        protected virtual IEditField DomainAttributeNamed(string astringFieldName, string astringAlternativeTypeName)
        {
            // Derived types that call this must override it; the base only throws
            // NotSupportedException.
            throw new NotSupportedException("Must override in subclass.");
        }

        /// <summary>
        /// ResultAttributeNamed
        /// </summary>
        /// <param name="astringResultFieldName"></param>
        /// <returns></returns>
        protected abstract IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName);

        /// <summary>
        /// ResultAttributeNamed
        /// </summary>
        /// <param name="astringResultFieldName"></param>
        /// <returns></returns>
        protected abstract IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName);

        protected abstract void InitializeColumnDefinitions();

        protected virtual void SetColumnDefinitionCount(int aintCount)
        {
            // A count below 1 falls back to a capacity of 16; for example, 0 or -3 gives new
            // ArrayList(16). This sets capacity only, so the new list is empty.
            if (aintCount < 1)
            {
                aintCount = 16;
            }
            m_listColumnDefinitions = new ArrayList(aintCount);
        }

        #endregion // Protected Methods

        #region Protected Properties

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
                // Read through the manager's domain data set on every access rather than cached.
                return this.Manager.DomainDataSet.ScenarioManager;
            }
        }

        protected IScenario ActiveScenario
        {
            get
            {
                // Looked up once from the scenario manager by ActiveScenarioId and reused
                // afterwards.
                if (null == m_scenarioActive)
                {
                    m_scenarioActive = (IScenario)ScenarioManager.Element(ActiveScenarioId);
                }

                return m_scenarioActive;
            }
        }

        protected bool IsInitialized
        {
            get { return m_boolIsInitialized; }
            set { m_boolIsInitialized = value; }
        }

        /// <summary>
        /// Gets a value indicating whether [delay initialize field definitions].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [delay initialize field definitions]; otherwise, <c>false</c>.
        /// </value>
        protected virtual bool DelayInitializeFieldDefinitions
        {
            // False here, so the constructor initializes fields immediately; override it to return
            // true to initialize after derived setup.
            get { return false; }
        }

        protected string EngineTypeName
        {
            get
            {
                return m_stringEngineTypeName;
            }
        }

        #endregion // Protected Properties

        #region IReportEditorModel Members

        public abstract string ElementLabel
        {
            get;
        }

        public string ReportTypeKey
        {
            get
            {
                // Reports are keyed by the model name passed to the constructor, e.g.
                // "ActiveScenarioCalculationSummaryViewerModel".
                return this.Name;
            }
        }

        public abstract IList ReportFieldDefinitions();
        #endregion // IReportEditorModel
    }
}
