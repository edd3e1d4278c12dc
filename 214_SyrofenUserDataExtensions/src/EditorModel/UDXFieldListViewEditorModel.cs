/*
 * Extends a query field list so the user can pick a display unit for each field and use fields as
 * formula variables. The constructor gives each unitized field a working unit taken from its
 * numeric formatter's display unit. It then adds a pick-only unit choice field that reads and
 * writes ActiveUnit, and setting ActiveUnit changes the working unit of the field at the current
 * Position. HandleUnitList supplies the unit choices, which depend on the dimension of the
 * selected field's storage unit. GetUnitsReadOnly locks the picker while no row is selected.
 * Fields become formula variables through FieldVariableAdapter, whose text carries the working
 * unit.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Domain;

namespace Syrofen.UserDataExtensions.EditorModel
{
    /// <summary>
    /// Implements a QueryFieldListViewEditorModel for use in the UDX user interface.
    /// </summary>
    public class UDXFieldListViewEditorModel : QueryFieldListViewEditorModel, IDomainElementEditorModel, IFormulaVariableListViewEditorModel
    {
        /// <summary>
        /// Stored as a UnitConversionManager.UnitIndex value cast to int, because the unit choices
        /// carry unit indexes as their values.
        /// </summary>
        private int m_unit;

        /// <summary>
        /// Initializes the Fully-Unitized UDX Field List View Editor Model.
        /// </summary>
        public UDXFieldListViewEditorModel(FieldCollection afields, FieldCollection afieldsResults, NumericPresentationManager anpm)
            : base(afields, afieldsResults, anpm)
        {
            // Starts at the None unit index until a row selection sets ActiveUnit.
            m_unit = (int)UnitConversionManager.Current.UnitIndexFor(Unit.None);
            InitializeFieldUnits();

            // Calls this class's override, which runs the base definitions first and then appends
            // the unit choice field.
            this.InitializeFieldDefinitions();
        }

        #region IDomainElementEditorModel Members


        /// <summary>
        /// Implements the IDomainElementEditorModel.ElementIdAt(index) function.
        /// </summary>
        /// <param name="aiPosition">The index of the Element whose ID is returned.</param>
        public int ElementIdAt(int aiPosition)
        {
            // A row's position is its id; ElementId likewise returns Position.
            return aiPosition;
        }

        #endregion

        #region IFormulaVariableListViewEditorModel Members

        public string GetVariableText(int position)
        {
            return GetVariableAt(position).VariableText;
        }

        #endregion

        /// <summary>
        /// The active display unit. Sets the current unit display to change the list of Availble Fields.
        /// </summary>
        public int ActiveUnit
        {
            set
            {
                m_unit = value;
                // The working unit changes only when a row is selected and its field is unitized.
                // Otherwise only m_unit is stored.
                if (Position > -1 && GetFieldAt(Position) is IUnitizedField)
                {
                    ((IUnitizedField)GetFieldAt(Position)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)value;
                }
            }
            get
            {
                return m_unit;
            }
        }

        /// <summary>
        /// Unitized fields with a non-empty unit label are shown through the
        /// "hfe.QueryAvailableFieldListViewLabel" text template with the label and the unit label.
        /// All other fields show their plain label.
        /// </summary>
        public override string GetRowLabelAt(int aindex)
        {
            IField field = (IField)Fields[aindex];
            string label = field.Label;
            if (field is IUnitizedField)
            {
                string strUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)field).WorkingUnitIndex).Label;
                if (strUnit != "")
                {
                    return TextManager.Current["hfe.QueryAvailableFieldListViewLabel", label, strUnit];
                }
                else
                {
                    return label;
                }
            }
            else
            {
                return label;
            }
        }

        /// <summary>
        /// The ID of this element.
        /// </summary>
        public int ElementId
        {
            get { return Position; }
        }

        /// <summary>
        /// The type ID of this element.
        /// </summary>
        public int ElementTypeID
        {
            // Always 0 for every row.
            get { return 0; }
        }
        #region Accessors
        public override bool AllowEdit
        {
            get { return true; }
        }

        #endregion

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(UnitEditorFieldNames.UnitLabelFieldName, typeof(Unit), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), UnitEditorFieldNames.UnitLabelFieldName, string.Empty, string.Empty, Unit.None);
            // The string names this object's ActiveUnit property, so the two must be renamed
            // together.
            IField unitField = new ObjectAttributeModel(attributeDefinition, this, "ActiveUnit");
            // The definition is appended last, so the following lines reach it through the last
            // index. Choices come from HandleUnitList, and its read-only state comes from
            // GetUnitsReadOnly.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, unitField, UnitEditorFieldNames.UnitLabelFieldName, Unit.None));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleUnitList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetUnitsReadOnly);
        }

        /// <summary>
        /// Only Real and Name fields are accepted by this model; every other data type is rejected.
        /// </summary>
        protected override bool IsValidDataType(FieldDataType fieldDataType)
        {
            switch (fieldDataType)
            {
                case FieldDataType.Real:
                case FieldDataType.Name:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns a DictionaryEntryEx object.
        /// </summary>
        private object NewFactoryChoiceListElement(object aoKey, object aoValue)
        {
            // Key holds the unit label and Value holds the unit index, matching the "Key" and
            // "Value" members set on the unit choice definition.
            return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Key);
        }

        /// <summary>
        /// Initializes the display unit one time.
        /// </summary>
        private void InitializeFieldUnits()
        {
            // Runs once, at construction. Each unitized field's working unit is set to the unit
            // index of the display unit of the formatter named by the field type.
            for (int i = 0; i < Count; i++)
            {
                if (GetFieldAt(i) is IUnitizedField)
                {
                    IUnitizedField field = (IUnitizedField)GetFieldAt(i);
                    NumericFormatter formatter;
                    formatter = NumericPresentationManager[
                        (((IDomainField)field).FieldType.NumericFormatterName)];
                    field.WorkingUnitIndex =
                        UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit);
                }
            }
        }

        /// <summary>
        /// With a unitized field selected, this returns the sorted units of its storage unit's
        /// dimension. With a non-unitized field selected, it returns the Unitless dimension's
        /// units. With no row selected (Position -1), it returns those same Unitless units preceded
        /// by a None entry.
        /// </summary>
        private IList HandleUnitList(IFieldDefinition afd, int aintId)
        {
            Dimension measureType = Dimension.Unitless;
            if (Position > -1)
            {
                IField field = GetFieldAt(Position);
                if (field is IUnitizedField)
                {
                    measureType = UnitConversionManager.Current.UnitAt(
                        ((IUnitizedField)field).StorageUnitIndex).Dimension;
                }
            }
            IList list = measureType.AvailableUnitsSorted;
            // The capacity is only a hint; the None entry may add one more item.
            IList choices = new ArrayList(list.Count);
            if (Position == -1)
            {
                choices.Add(NewFactoryChoiceListElement(Unit.None.Label, UnitConversionManager.Current.UnitIndexFor(Unit.None)));
            }
            for (int i = 0; i < list.Count; i++)
            {
                choices.Add(NewFactoryChoiceListElement(((Unit)list[i]).Label, UnitConversionManager.Current.UnitIndexFor((Unit)list[i])));
            }
            return choices;
        }

        private bool GetUnitsReadOnly(IFieldDefinition fd, int id)
        {
            // The unit picker is read-only exactly when no row is selected.
            return Position == -1;
        }


        public IFormulaVariable GetVariableAt(int positionID)
        {
            // Each call wraps the field in a new adapter; nothing is cached.
            return new FieldVariableAdapter(GetFieldAt(positionID));
        }

        /// <summary>
        /// A linear search by exact, case-sensitive name that returns the first match, or -1 when
        /// no field has that name.
        /// </summary>
        public int GetPositionOfVariable(string variableName)
        {
            for (int i = 0; i < Fields.Count; i++)
            {
                if (((IField)Fields[i]).Name == variableName)
                    return i;
            }
            return -1;
        }


        /// <summary>
        /// Exposes an IField as a formula variable, with its name as the label key and its working
        /// unit as the unit.
        /// </summary>
        private class FieldVariableAdapter : IFormulaVariable
        {
            public FieldVariableAdapter(IField sourceField)
            {
                SourceField = sourceField;
            }

            public string LabelKey
            {
                get { return SourceField.Name; }
            }

            public string VariableText
            {
                get
                {
                    // Example: a field named Depth with working unit None gives "[Depth]"; with
                    // any other unit it gives "[Depth;" followed by the unit's enum member name
                    // and "]".
                    return "[" + LabelKey + UnitString() + "]";

                    // Declaring a local function after the return is legal in C#, and the return
                    // expression above can call it.
                    string UnitString()
                    {
                        if (WorkingUnit == UnitConversionManager.UnitIndex.None)
                        {
                            return String.Empty;
                        }
                        else
                        {
                            return ";" + WorkingUnit.ToString();
                        }
                    }
                }
            }

            private IField SourceField { get; }
            public UnitConversionManager.UnitIndex WorkingUnit
            {
                get
                {
                    // Non-unitized fields report None, so their variable text has no unit suffix.
                    if (SourceField is IUnitizedField)
                    {
                        return ((IUnitizedField)SourceField).WorkingUnitIndex;
                    }
                    else
                    {
                        return UnitConversionManager.UnitIndex.None;
                    }
                }
            }
        }
    }
}
