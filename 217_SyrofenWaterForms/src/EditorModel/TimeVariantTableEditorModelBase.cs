using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Reporting.Presentation.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel
{
    /// <summary>
    /// TimeVariantTableEditorModelBase is an abstract class encapsulating helper functionality for implementing tables
    /// showing time variant information.  These tables typically include a label row containing the timestep and a 
    /// row for each element.
    /// </summary>
    public abstract class TimeVariantTableEditorModelBase : DisconnectedElementEditorModelBase, ITableEditorModel, IReportEditorModel
    {
        protected ArrayList m_listColumnDefinitions;
        private IScenarioManager m_ScenarioManager;

        #region Abstract Members

        public abstract IList ReportFieldDefinitions();

        public abstract object[] GraphableFieldNames();

        public abstract IField FieldNamed(string afieldName);

        public abstract string ElementLabel
        {
            get;
        }

        public abstract Hashtable FieldLabelToFieldMap
        {
            get;
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="listManager">The element list manager to maintain the timestep list.</param>
        /// <param name="stringName">The name of the editor model.  This is typically the name of the associated element.</param>
        /// <param name="anpm">The numeric presentation manager to track formats.</param>
        /// <param name="scenarioManager">The scenario</param>
        public TimeVariantTableEditorModelBase(TimeStepElementListManager listManager, string stringName, NumericPresentationManager anpm, IScenarioManager scenarioManager)
            : base(stringName, listManager, anpm)
        {
            m_ScenarioManager = scenarioManager;
        }

        /// <summary>
        /// Gets a TimeStepElement at the given position.
        /// Note, this is a type-specific version of the ElementAt() method.  From the adapting framework's
        /// perspective, it would be better to override that method to return a TimeStepElement rather than an object, 
        /// but for backward compatibility's sake, we'll use this method name.
        /// </summary>
        /// <param name="aposition">The position of the TimeStepElement to retrieve.</param>
        /// <returns>TimeStepElement</returns>
        public TimeStepElement GetElementAtPosition(int aposition)
        {
            return (TimeStepElement)ElementAt(aposition);
        }

        #region IReportEditorModel Implementation

        /// <summary>
        /// ReportTypeKey property from IReportEditorModel.
        /// </summary>
        public string ReportTypeKey
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region IDomainElementEditorModel Implementation

        public override int Position
        {
            get
            {
                if (m_ScenarioManager == null)
                {
                    return 0;
                }
                else
                {
                    // Position reports the active scenario's index in the scenario manager's
                    // element list, not a row index; with no scenario manager it is always 0.
                    // IndexOf gives -1 if the scenario is not in that list.
                    return m_ScenarioManager.Elements().IndexOf(Scenario);
                }
            }
            set
            {
                // Setting goes to the base class, so a value set here is not what the getter later
                // returns.
                base.Position = value;
            }
        }

        public virtual int ScenarioId
        {
            get
            {
                // Throws if no scenario manager was supplied, unlike Position, which checks for
                // null.
                return ScenarioManager.ActiveScenarioID;
            }
            set
            {
                ScenarioManager.ActiveScenarioID = value;
            }
        }

        /// <summary>
        /// InitializeFieldDefinitions() a method inherited from DisconnectedElementEditorModelBase that is intended 
        /// to be overridden to initialize fields pertating to elements instead of to property inspector
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IUnitizedField timeStepField = null;

            // Assumes the list manager's first supported field is the time step and is unitized;
            // the cast throws if it is not.
            timeStepField = (IUnitizedField)ElementManager.SupportedFields()[0];

            UnitizedFieldDefinition timestepFieldDefinition =
               new UnitizedFieldDefinition(this, timeStepField);

            // The time step column is a label, so it is never editable.
            timestepFieldDefinition.ReadOnly = true;
            this.FieldDefinitions.Add(timestepFieldDefinition);
        }

        /// <summary>
        /// Hook method to actually create list of columns definitions (reference counted).
        /// Default implementation create's definition for each FieldDefinition 
        /// </summary>
        protected virtual void InitializeColumnDefinitions()
        {
            int i;
            // Capacity is sized for every field definition, but command field definitions are
            // skipped, so the final count can be lower.
            m_listColumnDefinitions = new ArrayList(this.FieldDefinitions.Count);
            for (i = 0; i < this.FieldDefinitions.Count; i++)
            {
                if (!(this.FieldDefinitions[i] is CommandFieldDefinition))
                    ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[i], 14));
            }
        }

        protected IScenario Scenario
        {
            get
            {
                // Resolves the active scenario on each read, so changing ScenarioId changes which
                // scenario this returns.
                return (IScenario)m_ScenarioManager.Element(ScenarioId);
            }
        }

        protected IScenarioManager ScenarioManager
        {
            get
            {
                return m_ScenarioManager;
            }
            set
            {
                m_ScenarioManager = value;
            }
        }
        #endregion

        #region DisconnectedElementEditorModelBase implementation

        protected override object ElementAt(int aiIndex)
        {
            return ((ElementListManagerBase)ElementManager).ElementAt(aiIndex);
        }
        #endregion

        #region ITableEditorModel Properties

        public bool SupportsRowReordering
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
                return true;
            }
        }

        public virtual string GetRowLabelAt(int aindex)
        {
            return null;
        }

        public virtual bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        public IList ColumnDefinitions
        {
            get
            {
                // Created lazily so callers always get a list, never null, even before
                // InitializeColumnDefinitions has run.
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList();
                }
                return m_listColumnDefinitions;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public bool SupportsColumnLabelEditing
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
                return true;
            }
        }

        public virtual int ElementIdAt(int aiPosition)
        {
            // Rows have no element ids of their own, so a row's position stands in as its id.
            return aiPosition;
        }

        public int ElementTypeID
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// As of now it is not clear what this is going to mean for OpenFlows scenario/stage work.
        /// For now returning zero.
        /// </summary>
        public virtual int ElementId
        {
            get
            {
                return 0;
            }
        }
        #endregion
    }
}
