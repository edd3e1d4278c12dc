/*
 * Edits a table of monthly evaporation values, with a label column of localized month names and
 * one editable Evaporation column. Begin snapshots every row so CancelEdit can restore them all,
 * and End drops those snapshots. Within that span, BeginEdit captures the current row's
 * before-state and HandleValueSet marks the edit as modified. EndEdit then turns the before and
 * after values into one undo action and notifies listeners, and both EndEdit and CancelEdit reset
 * the edit state.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Alternatives
{
    public class MonthlyEvaporationTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        public MonthlyEvaporationTableEditorModel( IObjectListManager amanager, NumericPresentationManager anpm)
            : base("MonthlyEvaporationTableEditorModel", amanager, anpm)
        {
            InitializeMonthlyNames();
            InitialCollumnDefinitions();
        }

        public string GetRowLabelAt( int aindex )
        {
            // Rows carry no header text; the month names are shown in the label column.
            return string.Empty;;
        }

        public void Begin()
        {
            // Keys run from 0 to Count - 1, which CancelEdit relies on when reading them by index.
            // Dictionary.Add throws on a repeated key, so End must come before Begin is called
            // again.
            for ( int i = 0; i < this.Count; i++ )
            {
                ElementDataMap.Add( i, new PropertyMap( ElementProperties ) );
                ElementDataMap[i].GetFrom( this.ElementAt( i ) );
            }
            // This also captures the undo before-state for the current row, if there is one.
            BeginEdit();
        }

        /// <summary>
        /// The before-state is taken only once per edit and only when there is a current row and an
        /// undo manager. It is taken from the row's current values.
        /// </summary>
        public override void BeginEdit()
        {
            if (UndoManager != null && this.Position != NO_POSITION && m_propertymapBefore == null)
            {
                m_propertymapBefore = new PropertyMap( ElementProperties );
                m_propertymapBefore.GetFrom( this.ElementAt( this.Position ) );
            }
        }

        public override void CancelEdit()
        {
            // Every row is put back to its value at Begin, not only the current row; without a
            // preceding Begin the map is empty and nothing is restored.
            for ( int i = 0; i < ElementDataMap.Count; i++ )
            {
                PropertyMap propertyMap = ElementDataMap[i];
                propertyMap.RestoreTo( this.ElementAt( i ) );
            }
            m_boolEditStatusModified = false;
            m_propertymapBefore = null;
        }

        public override void EndEdit()
        {
            // Unless HandleValueSet ran during this edit, no undo entry is recorded and no change
            // is notified.
            if ( IsEditStatusModified() )
            {
                RecordUndoableModifyAction();
                NotifyModifiedItemsChanged( this.Position );
            }
            m_boolEditStatusModified = false;
            m_propertymapBefore = null;
        }

        public void End()
        {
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
            get { return m_listColumnDefinitions; }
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

        public MonthlyEvaporationElementManager MonthlyEvaporationElementManager
        {
            get { return (MonthlyEvaporationElementManager)ElementManager; }
        }

        protected override void InitializeFieldDefinitions()
        {
            // m_listMonthNames is created by a field initializer, which C# runs before any base
            // constructor, so the list exists here; it is filled only if still empty.
            if ( MonthNames.Count == 0 )
            {
                InitializeMonthlyNames();
            }

            // The names are copied to a string[] in the order added, from JanMonth to DecMonth.
            FieldDefinitions.Add( new ClimatologyLabelFieldDefinition( this, (string[])((ArrayList)MonthNames).ToArray( typeof( string ) ) ) );

            // The value column is bound to the manager's first supported field under the name
            // "Evaporation", which matches ElementProperties and the lookup in
            // InitialCollumnDefinitions.
            FieldDefinitions.Add( Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition( this, ElementManager.SupportedFields()[0], "Evaporation" ) );
        }

        protected override void HandleValueSet( FieldDefinitionBase fielddefinitionbase )
        {
            m_boolEditStatusModified = true;
            base.HandleValueSet( fielddefinitionbase );
        }

        protected override bool IsEditStatusModified()
        {
            return m_boolEditStatusModified;
        }

        protected override void RecordUndoableModifyAction()
        {
            // Without an undo manager, a current row or a captured before-state there is nothing
            // to pair, so no action is added.
            if (UndoManager == null || this.Position == NO_POSITION || m_propertymapBefore == null)
            {
                return;
            }
            PropertyMap after = new PropertyMap(ElementProperties);
            after.GetFrom(this.ElementAt(Position));

            UndoableDisconnectedElementModifyAction action = new UndoableDisconnectedElementModifyAction(this.ElementAt(Position), m_propertymapBefore, after);
            UndoManager.AddAction(action);
        }

        override protected string[] ElementProperties
        {
            get
            {
                return new[] { "Evaporation" };
            }
        }

        private void InitializeMonthlyNames()
        {
            MonthNames.Add( TextManager.Current["JanMonth"] );
            MonthNames.Add( TextManager.Current["FebMonth"] );
            MonthNames.Add( TextManager.Current["MarMonth"] );
            MonthNames.Add( TextManager.Current["AprMonth"] );
            MonthNames.Add( TextManager.Current["MayMonth"] );
            MonthNames.Add( TextManager.Current["JunMonth"] );
            MonthNames.Add( TextManager.Current["JulMonth"] );
            MonthNames.Add( TextManager.Current["AugMonth"] );
            MonthNames.Add( TextManager.Current["SepMonth"] );
            MonthNames.Add( TextManager.Current["OctMonth"] );
            MonthNames.Add( TextManager.Current["NovMonth"] );
            MonthNames.Add( TextManager.Current["DecMonth"] );
        }

        private void InitialCollumnDefinitions()
        {
            // The month label column is 15 wide and found under "ClimatologyLabel"; the value
            // column is 20 wide.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClimatologyLabel"), 15));
            ((ColumnDefinition)ColumnDefinitions[ColumnDefinitions.Count - 1]).Label = TextManager.Current["MonthLabel"];
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Evaporation"), 20));
        }

        private IList MonthNames
        {
            get { return m_listMonthNames; }
        }

        private IDictionary<int, PropertyMap> ElementDataMap
        {
            get
            {
                // Created on first use.
                if (m_elementDataMap == null)
                {
                    m_elementDataMap = new Dictionary<int, PropertyMap>();
                }
                return m_elementDataMap;
            }
        }

        private IList m_listColumnDefinitions = new ArrayList(1);
        private IList m_listMonthNames = new ArrayList(12);
        private IDictionary<int, PropertyMap> m_elementDataMap;

        /// <summary>
        /// Set by HandleValueSet and cleared by EndEdit and CancelEdit.
        /// </summary>
        private bool m_boolEditStatusModified;
        /// <summary>
        /// Stays non-null from BeginEdit until the edit ends or is cancelled, which stops a second
        /// capture.
        /// </summary>
        private PropertyMap m_propertymapBefore;
    }
}
