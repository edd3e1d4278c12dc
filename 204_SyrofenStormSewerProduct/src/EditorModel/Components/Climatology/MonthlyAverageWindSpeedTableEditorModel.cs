/*
 * Edits a twelve-row table of monthly average wind speeds. Begin takes a snapshot of every row's
 * AverageWindSpeed into ElementDataMap, keyed by row index. CancelEdit restores all rows from
 * those snapshots, and End clears them. For undo, BeginEdit keeps the current row's state before
 * any change, HandleValueSet raises a modified flag, and EndEdit records a before/after undo
 * action only while that flag is set. Column definitions look up field definitions by name, so
 * they are built after month names in the constructor.
 */
using System.Collections; using Syrofen.StormSewerProduct.EditorModel.Alternatives;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Climatology
{
    public class MonthlyAverageWindSpeedTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        #region Fields

        /// <summary>
        /// Holds the snapshots taken in Begin, keyed by row index, that CancelEdit restores. It is
        /// created lazily by ElementDataMap.
        /// </summary>
        private IDictionary<int, PropertyMap> m_elementDataMap;
        /// <summary>
        /// HandleValueSet sets this flag, and both CancelEdit and EndEdit reset it.
        /// </summary>
        private bool m_boolEditStatusModified;
        /// <summary>
        /// The starting capacity is 1, but the list grows to hold the two columns added in
        /// InitialCollumnDefinitions.
        /// </summary>
        private IList m_listColumnDefinitions = new ArrayList(1);
        private IList m_listMonthNames = new ArrayList(12);
        /// <summary>
        /// This is null when no before-state is held. BeginEdit only takes a snapshot while it is
        /// null, so repeated BeginEdit calls keep the first state.
        /// </summary>
        private PropertyMap m_propertymapBefore;

        #endregion Fields

        public MonthlyAverageWindSpeedTableEditorModel(IObjectListManager amanager, NumericPresentationManager anpm) : base("MonthlyAverageWindSpeedTableEditorModel", amanager, anpm)
        {
            InitializeMonthlyNames();
            // ColumnDefinitions look up definitions such as "ClimatologyLabel" by name, and those
            // are built from MonthNames.
            InitialCollumnDefinitions();
        }

        // Interface methods

        public string GetRowLabelAt(int aindex)
        {
            // Rows have no header labels. The month names are shown in the ClimatologyLabel column
            // instead.
            return string.Empty;
        }

        public void Begin()
        {
            for (int i = 0; i < Count; i++)
            {
                // Dictionary.Add throws on a duplicate key, so calling Begin twice without End in
                // between fails at index 0.
                ElementDataMap.Add(i, new PropertyMap(ElementProperties));
                ElementDataMap[i].GetFrom(ElementAt(i));
            }

            // This runs after the snapshots so the current row's undo before-state is also taken.
            BeginEdit();
        }

        public override void BeginEdit()
        {
            // No undo snapshot is taken without an undo manager or a current row.
            if (UndoManager != null && Position != NO_POSITION && m_propertymapBefore == null)
            {
                m_propertymapBefore = new PropertyMap(ElementProperties);
                m_propertymapBefore.GetFrom(ElementAt(Position));
            }
        }

        public override void CancelEdit()
        {
            // Every row snapshotted in Begin is restored, not just the current one. If Begin was
            // never called, the map is empty and nothing changes.
            for (int i = 0; i < ElementDataMap.Count; i++)
            {
                PropertyMap map = ElementDataMap[i];
                map.RestoreTo(ElementAt(i));
            }

            m_boolEditStatusModified = false;
            m_propertymapBefore = null;
        }

        public override void EndEdit()
        {
            // An undo action and a change notice for Position are produced only if a value was set
            // since the flag was last reset.
            if (IsEditStatusModified())
            {
                RecordUndoableModifyAction();
                NotifyModifiedItemsChanged(Position);
            }

            // These are reset whether or not anything changed, so the next BeginEdit takes a fresh
            // snapshot.
            m_boolEditStatusModified = false;
            m_propertymapBefore = null;
        }

        public void End()
        {
            // Clearing the map allows Begin to be called again without duplicate keys.
            ElementDataMap.Clear();
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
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

        public IList ColumnDefinitions
        {
            get
            {
                return m_listColumnDefinitions;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }
        // Base class overrides

        protected override void InitializeFieldDefinitions()
        {
            // This guard makes sure the label definition gets the twelve names even if it runs
            // before the constructor has filled MonthNames.
            if (MonthNames.Count == 0)
            {
                InitializeMonthlyNames();
            }
            FieldDefinitions.Add(new ClimatologyLabelFieldDefinition(this, (string[])((ArrayList)MonthNames).ToArray(typeof(string))));
            // The wind speed definition uses the first supported field of the element manager and
            // is named "AverageWindSpeed".
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ElementManager.SupportedFields()[0], "AverageWindSpeed"));
        }

        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
        {
            m_boolEditStatusModified = true;
            base.HandleValueSet(afielddefinitionbase);
        }

        protected override bool IsEditStatusModified()
        {
            return m_boolEditStatusModified;
        }

        protected override void RecordUndoableModifyAction()
        {
            // Nothing is recorded if any of these is missing, for example when BeginEdit never
            // took a before-state.
            if (UndoManager == null || Position == NO_POSITION || m_propertymapBefore == null)
            {
                return;
            }

            PropertyMap propertymapAfter = new PropertyMap(ElementProperties);
            propertymapAfter.GetFrom(ElementAt(Position));

            // The action stores the element at Position together with its before and after maps
            // for undo and redo.
            UndoableDisconnectedElementModifyAction undoableelementmodifyaction = new UndoableDisconnectedElementModifyAction(ElementAt(Position), m_propertymapBefore, propertymapAfter);
            UndoManager.AddAction(undoableelementmodifyaction);
        }

        // Other methods

        /// <summary>
        /// Returns element specific properties.  This is used by 
        /// <see cref="Begin"/> and <see cref="RecordUndoableModifyAction"/>.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[] { "AverageWindSpeed" };
            }
        }

        private void InitializeMonthlyNames()
        {
            MonthNames.Add(TextManager.Current["JanMonth"]);
            MonthNames.Add(TextManager.Current["FebMonth"]);
            MonthNames.Add(TextManager.Current["MarMonth"]);
            MonthNames.Add(TextManager.Current["AprMonth"]);
            MonthNames.Add(TextManager.Current["MayMonth"]);
            MonthNames.Add(TextManager.Current["JunMonth"]);
            MonthNames.Add(TextManager.Current["JulMonth"]);
            MonthNames.Add(TextManager.Current["AugMonth"]);
            MonthNames.Add(TextManager.Current["SepMonth"]);
            MonthNames.Add(TextManager.Current["OctMonth"]);
            MonthNames.Add(TextManager.Current["NovMonth"]);
            MonthNames.Add(TextManager.Current["DecMonth"]);
        }
        private void InitialCollumnDefinitions()
        {
            // The month column is 15 wide and the wind speed column is 20 wide. Its label is
            // replaced by the localized MonthLabel text.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClimatologyLabel"), 15));
            ((ColumnDefinition)this.ColumnDefinitions[ColumnDefinitions.Count - 1]).Label = TextManager.Current["MonthLabel"];

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AverageWindSpeed"), 20));
        }

        private IList MonthNames
        {
            get
            {
                return m_listMonthNames;
            }
        }

        private IDictionary<int, PropertyMap> ElementDataMap
        {
            get
            {
                if (m_elementDataMap == null)
                {
                    m_elementDataMap = new Dictionary<int, PropertyMap>();
                }
                return m_elementDataMap;
            }
        }

        public MonthlyAverageWindSpeedElementManager MonthlyAverageWindSpeedElementManager
        {
            // This cast throws if the base class holds an element manager of any other type.
            get { return (MonthlyAverageWindSpeedElementManager) ElementManager; }
        }
    }
}
