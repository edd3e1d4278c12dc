/*
 * Builds the editable table shown for numeric display options, with one row per formatter held by
 * the NumericPresentationManager. The columns are the formatter's label (read-only), its display
 * unit, its decimal digits and its format code. The unit and format-code cells are pick-only
 * choice lists, and their choices are built per row by AvailableUnits and HandleFormatCode from
 * that row's formatter. Edits become NumericFormatterModifyAction undo steps. Commit tells the
 * manager that formats changed, so other views can refresh.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using System.ComponentModel;
using Syrofen.Support.User;
using System.Globalization;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Adapting
{
    public class FlexUnitsOptionsTableModel
        : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        /// <summary>
        /// A field initializer runs before the base constructor, so this list already exists if the
        /// base class reads ColumnDefinitions while it is being built.
        /// </summary>
        private IList m_ilistColumnDefinitions = new ArrayList();

        public FlexUnitsOptionsTableModel(string aname, NumericPresentationManager anpm)
            : base(aname, anpm, anpm)
        {
            // Columns look up field definitions by name, so the four NumericFormatter fields must
            // already be in FieldDefinitions when this runs. InitializeFieldDefinitions is the
            // override that adds them.
            InitializeColumnDefinitions();
        }

        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        public IList ColumnDefinitions
        {
            get { return m_ilistColumnDefinitions; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }

        public override int Commit()
        {
            // The base commit runs first, so the formatters already hold their new values when the
            // change notification goes out.
            int ret = base.Commit();

            NumericPresentationManager.NotifyFormatChanged();

            return ret;
        }

        public string GetRowLabelAt(int aindex)
        {
            // Row labels are 1-based. Index 0 shows as "1" and index 4 shows as "5", formatted
            // with the invariant culture so they don't depend on the user's locale.
            aindex++;
            return aindex.ToString(CultureInfo.InvariantCulture);
        }

        protected override int DefaultPosition(IDisconnectedElementManager amanager)
        {
            return NO_POSITION;
        }

        protected override string[] ElementProperties
        {
            get
            {
                // The names include "Places", which has no field or column of its own in this
                // model.
                return new string[] { "DisplayUnit", "DecimalDigits", "FormatCode", "Places" };
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field;
            IDictionary pm = SupportedAttributeMap();

            // The label is shown but can't be edited, because each row's formatter is identified
            // by it.
            field = (IField)pm["NumericFormatter.Label"];
            FieldDefinition fdLabel = FieldDefinition.NewFieldDefinition(this, field);
            fdLabel.ReadOnly = true;
            FieldDefinitions.Add(fdLabel);

            field = (IField)pm["NumericFormatter.DisplayUnit"];
            // Choices are DictionaryEntryEx items, so Key is shown and Value is stored.
            // AvailableUnits fills Key with the unit label and Value with the Unit object itself.
            ChoiceFieldDefinition cfdDOC = (ChoiceFieldDefinition)FieldDefinition.NewFieldDefinition(this, field);
            cfdDOC.ChoiceValueMember = "Value";
            cfdDOC.ChoiceDisplayMember = "Key";
            cfdDOC.ChoicesDelegate = new ChoicesDelegate(AvailableUnits);
            cfdDOC.PickOnly = true;
            cfdDOC.DoMapping = false;
            FieldDefinitions.Add(cfdDOC);

            field = (IField)pm["NumericFormatter.DecimalDigits"];
            FieldDefinition ifdDD = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(ifdDD);

            field = (IField)pm["NumericFormatter.FormatCode"];
            // FormatCode uses its own choice definition type, so it is built directly instead of
            // through NewFieldDefinition. It is then set up the same way as the unit column, with
            // Key shown and Value stored.
            FieldDefinition fdFormatCode = new FormatCodeChoiceFieldDefinition(this, field);
            ((ChoiceFieldDefinition)fdFormatCode).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)fdFormatCode).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)fdFormatCode).PickOnly = true;
            ((ChoiceFieldDefinition)fdFormatCode).ChoicesDelegate = new ChoicesDelegate(HandleFormatCode);
            ((ChoiceFieldDefinition)fdFormatCode).DoMapping = false;
            FieldDefinitions.Add(fdFormatCode);
        }

        protected override UndoableDisconnectedElementModifyAction NewModifyAction(Syrofen.Support.Support.PropertyMap apmAfter)
        {
            // The action pairs the formatter at the current row with its property map before the
            // edit and apmAfter. The manager is passed so the change can be undone or redone
            // against it.
            return new NumericFormatterModifyAction(ElementAt(Position) 
                , BeforePropertyMap, apmAfter, NumericPresentationManager);
        }

        private void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NumericFormatter.Label"), 30, ColumnDefinitionHorizontalAlignment.Left));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NumericFormatter.DisplayUnit"), 15, ColumnDefinitionHorizontalAlignment.Left));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NumericFormatter.DecimalDigits"), 10, ColumnDefinitionHorizontalAlignment.Right));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NumericFormatter.FormatCode"), 15, ColumnDefinitionHorizontalAlignment.Center));
        }

        #region FormatCode Static ChoicesDelegates

        private IList GetStationFormats(NumericFormatter formatter)
        {
            IList ilist = new ArrayList();

            // Station formatters offer a single choice, fixed point ("f").
            ilist.Add(new DictionaryEntryEx(TextManager.Current["fixedPoint"],
                "f"));

            return ilist;
        }

        private IList GetDateTimeFormats(NumericFormatter formatter)
        {
            IList ilist = new ArrayList();

            ilist.Add(new DictionaryEntryEx(TextManager.Current["scientific"],
                "e"));
            ilist.Add(new DictionaryEntryEx(TextManager.Current["fixedPoint"],
                "f"));
            ilist.Add(new DictionaryEntryEx(TextManager.Current["generalformat"],
                "g"));
            ilist.Add(new DictionaryEntryEx(TextManager.Current["number"],
                "n"));
            // Date-time formatters get the same four codes as GetFormats, plus "d".
            ilist.Add(new DictionaryEntryEx(TextManager.Current["datetime"],
                "d"));

            return ilist;
        }

        private IList GetFormats(NumericFormatter formatter)
        {
            IList ilist = new ArrayList();
            // The stored values "e", "f", "g" and "n" line up with the text keys scientific, fixed
            // point, general and number.
            ilist.Add(new DictionaryEntryEx(TextManager.Current["scientific"],
                "e"));
            
            ilist.Add(new DictionaryEntryEx(TextManager.Current["fixedPoint"],
                "f"));

            ilist.Add(new DictionaryEntryEx(TextManager.Current["generalformat"],
                "g"));

            ilist.Add(new DictionaryEntryEx(TextManager.Current["number"],
                "n"));

            return ilist;
        }

        private IList AvailableUnits(IFieldDefinition aifd, int aposition)
        {
            // Offers only the units of the same dimension as the row's current display unit, so a
            // length can't be switched to a pressure. The current unit's enum value is passed
            // along with the request for a sorted list.
            NumericFormatter nf = (NumericFormatter)ElementAt(aposition);
            IList il = nf.DisplayUnit.Dimension.AvailableUnitsSortedEx(
                nf.DisplayUnit.EnumValue);
            IList ilretVal = new ArrayList();
            
            for(int i = 0; i < il.Count; i++)
            {
                Unit u = (Unit)il[i];
                // Each unit's label is the key and the Unit object is the value, matching the
                // Key/Value members set on the choice field definition.
                ilretVal.Add(new DictionaryEntryEx(u.Label, u, 
                    DictionaryEntryExStringType.Key));
            }
            
            return ilretVal;
        }
        #endregion

        #region Additional FormatCode ChoicesDelegates
        private IList HandleFormatCode(IFieldDefinition fd, int position)
        {
            IList tmpIList = new ArrayList();
            NumericFormatter nf =
                (NumericFormatter)NumericPresentationManager.Elements()[position];

            // The formatter's runtime type picks the list. StationFormatter is tested before
            // DateTimeFormatter, and anything else gets the general numeric codes.
            if (nf is StationFormatter)
            {
                tmpIList = GetStationFormats(nf);
            }
            else if (nf is DateTimeFormatter)
            {
                tmpIList = GetDateTimeFormats(nf);
            }
            else
            {
                tmpIList = GetFormats(nf);
            }
            return tmpIList;
        }
        #endregion
    }
}
