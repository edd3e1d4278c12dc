/*
 * Drives an editable table of 48 rows, four per month from January to December: a month row
 * followed by short, medium and long term rows. Each row is labelled from TextManager, and
 * IndexMap records which month (0–11) each table row belongs to. The first column holds the
 * month's override flag and can be edited only on the month row. The six numeric columns are blank
 * and read-only on the month row, and on the other three rows they can be edited only while that
 * month's override is on. Changing an override value commits at once and raises ItemsChanged so
 * the read-only state of the other cells is refreshed.
 */
#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
    public class SWMMRTKUnitHydrographCollectionOverrideTableEditorModel : CollectionElementTableEditorModelBase
    {
        #region Private Fields

        private IList m_listColumnDefinitions;
        /// <summary>
        /// Row label text keyed by table row index; the capacity of 48 matches 12 months times 4
        /// rows.
        /// </summary>
        private IDictionary m_dictionaryRowLabels = new Hashtable(48);
        /// <summary>
        /// True while the ValueSet handler is committing, so a ValueSet raised during that commit
        /// does not start a second one.
        /// </summary>
        private bool m_boolIsCommitting;

        // Maps the UI Index to the SWMMRTKUnitHydrographOverride Index.
        private IDictionary<int, int> m_indexMap;

        #endregion Private Fields

        #region Private Properties

        IDictionary RowLabels
        {
            get
            {
                return m_dictionaryRowLabels;
            }
        }

        bool IsCommitting
        {
            get
            {
                return m_boolIsCommitting;
            }
            set
            {
                m_boolIsCommitting = value;
            }
        }

        /// <summary>
        /// Created on first use; keys are table rows 0–47, values are month indexes 0–11.
        /// </summary>
        IDictionary<int, int> IndexMap
        {
            get
            {
                if (m_indexMap == null)
                {
                    m_indexMap = new Dictionary<int, int>();
                }
                return m_indexMap;
            }
        }


        #endregion Private Properties

        #region Constructors
        public SWMMRTKUnitHydrographCollectionOverrideTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
            // Runs once per instance: AddMonthlyRows uses Dictionary.Add, which throws on a
            // repeated key, so building the rows a second time would fail.
            InitializeRowLabels();
        }
        #endregion Constructors

        #region Public Methods
        public override string GetRowLabelAt(int aindex)
        {
            // A Hashtable returns null for a missing key, so an index outside 0–47 yields a null
            // label rather than an exception.
            return (String)RowLabels[aindex];
        }

        // In this case, the position in the multi-element list corresponds to
        // the element id of the Rainfall Element
        public override int ElementIdAt(int position)
        {
            // Returns the table row unchanged, so row 5 gives 5; the month index in IndexMap is
            // not used here.
            return position;
        }

        public override bool AllowNew
        {
            get { return false; }
        }
        public override bool AllowEdit
        {
            get { return true; }
        }
        public override bool AllowRemove
        {
            get { return false; }
        }
        public override bool SupportsRowReordering
        {
            get { return false; }
        }

        public override bool SupportsColumnReordering
        {
            get { return false; }
        }

        public override bool SupportsSorting
        {
            get { return false; }
        }

        public override bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public override bool SupportsRowHeightResizing
        {
            get { return false; }
        }
        
        public int RowHeaderColumnWidthInCharacters
        {
            // Width of the row header column, in characters, which is wide enough for the month
            // and term labels.
            get { return 20; }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Column order here is relied on by index elsewhere: 0 is the override flag, and 1–6 are
        /// the numeric fields from the list manager's supported fields in the same order.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The override field has no default value, is editable only on month rows through
            // GetOverrideReadOnly, and commits through its ValueSet handler whenever its value
            // changes.
            FieldDefinitions.Add(new DomainFieldDefinition(this, ListManager.SupportedFields()[0], ListManager.SupportedFields()[0].Name, null));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetOverrideReadOnly);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(SWMMRTKUnitHydrographCollectionOverrideTableEditorModel_ValueSet);

            // Each numeric field gets two delegates: GetDataReadOnly decides whether it can be
            // edited, and GetBlankReadOnly makes it show a null value on month rows.
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(
                    this,
                    ListManager.SupportedFields()[1],
                    ListManager.SupportedFields()[1].Name,
                    ((IEditField)ListManager.SupportedFields()[1]).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallFormatter)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDataReadOnly);
            ((DomainFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(GetBlankReadOnly);


            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(
                    this,
                    ListManager.SupportedFields()[2],
                    ListManager.SupportedFields()[2].Name,
                    ((IEditField)ListManager.SupportedFields()[2]).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                        StandardNumericFormatters.PositiveShortValueFormatter)]));
            ((DomainFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(GetBlankReadOnly);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDataReadOnly);
            
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(
                    this,
                    ListManager.SupportedFields()[3],
                    ListManager.SupportedFields()[3].Name,
                    ((IEditField)ListManager.SupportedFields()[3]).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallFormatter)]));
            ((DomainFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(GetBlankReadOnly);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDataReadOnly);

            
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(
                    this,
                    ListManager.SupportedFields()[4],
                    ListManager.SupportedFields()[4].Name,
                    ((IEditField)ListManager.SupportedFields()[4]).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionFormatter)]));
            ((DomainFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(GetBlankReadOnly);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDataReadOnly);

            
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(
                    this,
                    ListManager.SupportedFields()[5],
                    ListManager.SupportedFields()[5].Name,
                    ((IEditField)ListManager.SupportedFields()[5]).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InfiltrationRate)]));
            ((DomainFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(GetBlankReadOnly);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDataReadOnly);

            
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(
                    this,
                    ListManager.SupportedFields()[6],
                    ListManager.SupportedFields()[6].Name,
                    ((IEditField)ListManager.SupportedFields()[6]).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionFormatter)]));
            ((DomainFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(GetBlankReadOnly);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDataReadOnly);
        }

        /// <summary>
        /// Only the override field is wired to this handler, so only changes to the override commit
        /// straight away.
        /// </summary>
        private void SWMMRTKUnitHydrographCollectionOverrideTableEditorModel_ValueSet(object sender, EventArgs e)
        {
            if (!IsCommitting)
            {
                try
                {
                    // The flag is set before Commit and cleared in finally, so it is reset even if
                    // Commit throws.
                    IsCommitting = true;
                    Commit();
                    // The empty list marks the change without naming rows, so the whole table
                    // refreshes the read-only state that the new override value controls.
                    ItemsChangedEventArgs iargs = new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList());
                    OnItemsChanged(iargs);
                }
                finally
                {
                    IsCommitting = false;
                }
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Writes four consecutive rows for one month and maps all four to the same monthIndex.
        /// </summary>
        private void AddMonthlyRows(string monthKey, int monthIndex, int uiIndex)
        {
            RowLabels[uiIndex] = TextManager.Current[monthKey];
            IndexMap.Add(uiIndex, monthIndex);
            // uiIndex is a by-value copy, so these increments never reach the caller, which
            // advances its own counter by 4.
            uiIndex++;
            RowLabels[uiIndex] = TextManager.Current["ShortTermRowLabel"];
            IndexMap.Add(uiIndex, monthIndex);
            uiIndex++;
            RowLabels[uiIndex] = TextManager.Current["MediumTermRowLabel"];
            IndexMap.Add(uiIndex, monthIndex);
            uiIndex++;
            RowLabels[uiIndex] = TextManager.Current["LongTermRowLabel"];
            IndexMap.Add(uiIndex, monthIndex);
            uiIndex++;
        }

        /// <summary>
        /// Lays out the months in order. For example, March has monthIndex 2 and uiIndex 8, so rows
        /// 8–11 hold the March label and its three term rows, all mapped to 2.
        /// </summary>
        private void InitializeRowLabels()
        {
            int monthIndex = 0;
            int uiIndex = 0;

            AddMonthlyRows("JanMonth", monthIndex, uiIndex);
            
            monthIndex++;
            uiIndex += 4;

            AddMonthlyRows("FebMonth", monthIndex, uiIndex);
           
            monthIndex++;
            uiIndex += 4;

            AddMonthlyRows("MarMonth", monthIndex, uiIndex);
            
            monthIndex++;

            uiIndex += 4;


            AddMonthlyRows("AprMonth", monthIndex, uiIndex);
            
            monthIndex++;
            uiIndex += 4;


            AddMonthlyRows("MayMonth", monthIndex, uiIndex);

            monthIndex++;
            uiIndex += 4;


            AddMonthlyRows("JunMonth", monthIndex, uiIndex);

            monthIndex++;
            uiIndex += 4;


            AddMonthlyRows("JulMonth", monthIndex, uiIndex);

            monthIndex++;
            uiIndex += 4;


            AddMonthlyRows("AugMonth", monthIndex, uiIndex);

            monthIndex++;
            uiIndex += 4;


            AddMonthlyRows("SepMonth", monthIndex, uiIndex);

            monthIndex++;
            uiIndex += 4;


            AddMonthlyRows("OctMonth", monthIndex, uiIndex);

            monthIndex++;
            uiIndex += 4;


            AddMonthlyRows("NovMonth", monthIndex, uiIndex);

            monthIndex++;
            uiIndex += 4;

            AddMonthlyRows("DecMonth", monthIndex, uiIndex);
        }

        #endregion

        protected override void InitializeColumnDefinitions()
        {
            // Each of the seven columns is 12 characters wide, and FieldDefinitions must already
            // hold its seven entries, because they are read by position 0–6.
            m_listColumnDefinitions = new ArrayList(7);

            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 12));
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[1], 12));
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[2], 12));
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[3], 12));
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[4], 12));
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[5], 12));
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[6], 12));
        }

        

        // The first row of every month holds the override. Data editors are disabled in that row,
        // and in the other rows of the month unless its override is on.
        private bool GetDataReadOnly(IFieldDefinition afd, int aintIndex)
        {
            // Month rows (0, 4, 8, …) are always read-only for the numeric columns.
            if ((aintIndex % 4) == 0)
            {
                return true;
            }
            else
            {
                bool boolOverrideIsOn = false;
                // Subtracting aintIndex % 4 gives the month's first row; for example, row 6 reads
                // the override stored at row 4.
                object boolOverrideValue = (FieldDefinitions[0] as IPositioningFieldDefinition).GetValueAt(aintIndex - (aintIndex % 4));
                // The names read inversely: an override of true returns false, so the cell is
                // editable, and false returns true, so it is read-only.
                if ((bool)boolOverrideValue)
                {
                    boolOverrideIsOn = false;
                }
                else
                {
                    boolOverrideIsOn = true;
                }
                return boolOverrideIsOn;
            }
        }
        private bool GetOverrideReadOnly(IFieldDefinition afd, int aintIndex)
        {
            // The override can be edited only on month rows; for example, row 8 returns false
            // (editable) and row 9 returns true.
            return ((aintIndex % 4) > 0);
        }

        private bool GetBlankReadOnly(IFieldDefinition afd, int aintIndex)
        {
            // Used as the null-value delegate, so the numeric columns show blank on every month
            // row.
            return ((aintIndex % 4) == 0);
        }

    }
}
