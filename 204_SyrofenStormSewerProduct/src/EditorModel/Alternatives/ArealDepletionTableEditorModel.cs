/*
 * Drives an editable grid for an areal depletion table. Its rows are labeled by ten localized
 * depth ratios, from zero to ninety percent, and each row has one impervious-fraction column and
 * one pervious-fraction column. Begin snapshots the two editable properties of every row into an
 * index-keyed map so that CancelEdit can put all rows back, and End discards those snapshots.
 * Because Begin adds keys 0 to Count-1 with Dictionary.Add, it must not be called again until End
 * has emptied the map. Separately, BeginEdit captures the current row as an undo baseline,
 * HandleValueSet raises a modified flag, and EndEdit combines that baseline with the current
 * values into one undoable action.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Alternatives
{
    public class ArealDepletionTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        
        #region Private Variables
        /// <summary>
        /// Exposed to the grid through ColumnDefinitions, and filled by the constructor with the
        /// label column and the two fraction columns.
        /// </summary>
        IList _ColumnDefinitions = new System.Collections.ArrayList(1);
        /// <summary>
        /// Localized row labels in row order; the label column shows entry n for row n.
        /// </summary>
        IList _DepthRatio = new System.Collections.ArrayList(12);

        /// <summary>
        /// Maps a row index to that row's property snapshot taken by Begin; created lazily by
        /// ElementDataMap, read by CancelEdit and emptied by End.
        /// </summary>
        private IDictionary<int, PropertyMap> m_elementDataMap;
        /// <summary>
        /// Set by HandleValueSet when a cell value is written and cleared by EndEdit and
        /// CancelEdit; it decides whether EndEdit records an undo action.
        /// </summary>
        private bool m_boolEditStatusModified;
        /// <summary>
        /// Undo baseline of the current row; null means no edit is in progress, so the next
        /// BeginEdit takes a fresh snapshot.
        /// </summary>
        private PropertyMap m_propertymapBefore;
        #endregion

        #region Constructor/Destructor

        public ArealDepletionTableEditorModel(IObjectListManager amanager, NumericPresentationManager anpm)
            : base("ArealDepletionTableEditorModel", amanager, anpm)
        {
            m_boolEditStatusModified = false;
            // Labels are loaded first; the columns then look up field definitions by the names
            // those definitions report.
            InitializeDepthRatios();
            InitialCollumnDefinitions();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Always empty, because row captions come from the read-only label column rather than from
        /// a row header.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        public void Begin()
        {
            // Keys run from 0 to Count-1 so CancelEdit can walk them by index. For example, 10
            // rows give keys 0 to 9, each holding ImperviousFraction and PerviousFraction as read
            // at this moment.
            for (int i = 0; i < Count; i++)
            {
                ElementDataMap.Add(i, new PropertyMap(ElementProperties));
                ElementDataMap[i].GetFrom(ElementAt(i));
            }

            // After the whole-table snapshot, this also takes the per-row undo baseline for the
            // current position.
            BeginEdit();
        }

        public override void BeginEdit()
        {
            // Keeps only the first snapshot for the current row until EndEdit or CancelEdit clears
            // it, so repeated BeginEdit calls don't move the undo baseline. The snapshot is taken
            // from the row's current values.
            if (UndoManager != null &&
                Position != ElementEditorModelBase.NO_POSITION &&
                m_propertymapBefore == null)
            {
                m_propertymapBefore = new PropertyMap(ElementProperties);
                m_propertymapBefore.GetFrom(ElementAt(Position));
            }
        }

        public override void CancelEdit()
        {
            // Restores every row captured by Begin, not only the current one, so all edits since
            // Begin are rolled back; if Begin was never called, the map is empty and nothing
            // changes.
            for (int i = 0; i < ElementDataMap.Count; i++)
            {
                PropertyMap property = ElementDataMap[i];
                property.RestoreTo(ElementAt(i));
            }

            m_boolEditStatusModified = false;
            m_propertymapBefore = null;
        }

        public override void EndEdit()
        {
            // Only an edit that went through HandleValueSet produces an undo action and a change
            // notification; a BeginEdit/EndEdit pair with no value set leaves the undo stack
            // alone.
            if (IsEditStatusModified())
            {
                RecordUndoableModifyAction();
                NotifyModifiedItemsChanged(Position);
            }

            // Resetting both means the next BeginEdit snapshots the row as it stands after this
            // commit.
            m_boolEditStatusModified = false;
            m_propertymapBefore = null;
        }

        public void End()
        {
            // Emptying the map lets the next Begin add keys from 0 again without a duplicate-key
            // exception.
            ElementDataMap.Clear();
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        public IList ColumnDefinitions
        {
            get { return _ColumnDefinitions; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return false; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }
        #endregion

        #region Public Properties

        public ArealDepletionElementManager ArealDepletionElementManager
        {
            // A hard cast, so it throws InvalidCastException if ElementManager is of another type.
            get { return (ArealDepletionElementManager)ElementManager; }
        }

        #endregion

        #region Protected Methods

        protected override void InitializeFieldDefinitions()
        {
            // Loads the labels if the list is still empty when this override runs, so the label
            // column receives them.
            if (DepthRatio.Count == 0)
            {
                InitializeDepthRatios();
            }

            // ArrayList.ToArray copies the labels into a new string array at this moment, so later
            // changes to DepthRatio are not seen unless UpdateLabels is called.
            FieldDefinitions.Add(new ClimatologyArealDepletionLabelFieldDefinition(this, (string[])((ArrayList)DepthRatio).ToArray(typeof(string))));
            // Positions 0 and 1 of the manager's supported fields are taken as the impervious and
            // pervious fractions, in that order.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ElementManager.SupportedFields()[0], "ImperviousFraction"));
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ElementManager.SupportedFields()[1], "PerviousFraction"));
        }

        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
        {
            // The flag is raised before the base handler runs, so EndEdit counts this edit as a
            // modification.
            m_boolEditStatusModified = true;
            base.HandleValueSet(afielddefinitionbase);
        }

        protected override bool IsEditStatusModified()
        {
            return m_boolEditStatusModified;
        }

        //This method should only be called when editable properties of an 
        //element have changed.
        protected override void RecordUndoableModifyAction()
        {
            // Without an undo manager, a current row, or a baseline from BeginEdit there is
            // nothing to pair, so nothing is recorded.
            if (UndoManager == null ||
                Position == ElementEditorModelBase.NO_POSITION ||
                m_propertymapBefore == null)
            {
                return;
            }

            // The after-state is read from the same two properties as the baseline, so the action
            // holds matching before and after values.
            PropertyMap propAfter = new PropertyMap(ElementProperties);
            propAfter.GetFrom(ElementAt(Position));

            UndoableDisconnectedElementModifyAction elementmodifyaction =
                new UndoableDisconnectedElementModifyAction(ElementAt(Position), m_propertymapBefore, propAfter);
            UndoManager.AddAction(elementmodifyaction);
        }

        protected override string[] ElementProperties
        {
            get
            {
                // These names must match the field names given in InitializeFieldDefinitions; a
                // new array is returned on each call.
                return new string[]
				{
					"ImperviousFraction", "PerviousFraction"
				};
            }
        }
        #endregion

        #region Private Properties

        private IList DepthRatio
        {
            get { return _DepthRatio; }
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
        #endregion

        #region Private Methods

        private void InitializeDepthRatios()
        {
            // Index 0 is zero percent and index 9 is ninety percent; the count and order of these
            // entries set which label each row shows.
            DepthRatio.Add(TextManager.Current["Zero"]);
            DepthRatio.Add(TextManager.Current["TenPercent"]);
            DepthRatio.Add(TextManager.Current["TwentyPercent"]);
            DepthRatio.Add(TextManager.Current["ThirtyPercent"]);
            DepthRatio.Add(TextManager.Current["FortyPercent"]);
            DepthRatio.Add(TextManager.Current["FiftyPercent"]);
            DepthRatio.Add(TextManager.Current["SixtyPercent"]);
            DepthRatio.Add(TextManager.Current["SeventyPercent"]);
            DepthRatio.Add(TextManager.Current["EightyPercent"]);
            DepthRatio.Add(TextManager.Current["NinetyPercent"]);
        }

        private void InitialCollumnDefinitions()
        {
            // Column widths are 15, 20 and 20; the first lookup matches the Name ClimatologyLabel
            // reported by the label definition.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClimatologyLabel"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ImperviousFraction"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PerviousFraction"), 20));
        }
        #endregion
    }

    /// <summary>
    /// A read-only text column that shows m_names[row] and ignores writes; a row past the end of
    /// the array throws IndexOutOfRangeException.
    /// </summary>
    public class ClimatologyLabelFieldDefinition : FieldDefinitionBase
    {
        /// <summary>
        /// Label text by row position; UpdateLabels replaces the whole array reference.
        /// </summary>
        private string[] m_names;

        public ClimatologyLabelFieldDefinition(IEditorModel editorModel, string[] names)
            : base(editorModel)
        {
            m_names = names;
        }

        public void UpdateLabels(string[] labels)
        {
            m_names = labels;
        }

        public override bool GetReadOnlyAt(int aposition)
        {
            return true;
        }

        public override object GetValueAt(int aposition)
        {
            return m_names[aposition];
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            // do nothing
        }

        public override string Name
        {
            get { return "ClimatologyLabel"; }
        }

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        protected override string DefaultLabel
        {
            get { return String.Empty; }
        }
    }

    /// <summary>
    /// The same label column, but with the localized DepthRatio text as its header instead of an
    /// empty one.
    /// </summary>
    public class ClimatologyArealDepletionLabelFieldDefinition : ClimatologyLabelFieldDefinition
    {
        public ClimatologyArealDepletionLabelFieldDefinition(IEditorModel editorModel, string[] names)
            : base(editorModel, names)
        {
        }

        protected override string DefaultLabel
        {
            get { return TextManager.Current["DepthRatio"]; }
        }
    }
}
