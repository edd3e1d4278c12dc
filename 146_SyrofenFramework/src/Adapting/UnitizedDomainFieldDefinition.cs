using Syrofen.Domain;
using Syrofen.Framework.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Unitized Domain Field Definition.
    /// </summary>
    public class UnitizedDomainFieldDefinition : DomainFieldDefinition, IUnitizedFieldDefinition
    {
        /// <summary>
        /// Converts between the storage unit and the display unit named by the formatter. Both
        /// constructors always set it, so members read it without a null check.
        /// </summary>
        protected NumericConversionHandler m_numericConversionHandler;

        #region Constructors

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        /// <param name="aeditormodel">Parent editor model of this column</param>
        /// <param name="anattribute">Attribute object this column represents</param>
        /// <param name="aname">Fieldname</param>
        /// <param name="adefaultValue">Default for this Field</param>
        /// <param name="aformatter">The formatter information for this field.</param>
        public UnitizedDomainFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, NumericFormatter aformatter)
            : base(aeditormodel, anattribute, aname, adefaultValue)
        {
            // The attribute must implement IUnitizedField, or this cast throws before any handler
            // exists.
            Unit unit = UnitConversionManager.Current.UnitAt(((IUnitizedField)anattribute).StorageUnitIndex);

            NumericConversionHandler = new NumericConversionHandler(unit, aformatter);
        }

        /// <summary>
        /// CONSTRUCTOR - for use when no attribute exists, but where (need to handle GetValue and SetValue with the DELEGATES) 
        /// </summary>
        /// <param name="aeditormodel">Parent editor model of this column</param>
        /// <param name="afieldDelegate">Attribute, in a Delegated form, this column represents</param>
        /// <param name="aname">Fieldname</param>
        /// <param name="storageUnitIndex">Storage unit index.</param>
        /// <param name="aformatter">The formatter information for this field.</param>
        public UnitizedDomainFieldDefinition(IElementEditorModel aeditormodel, FieldDelegate afieldDelegate, string aname,
                                            UnitConversionManager.UnitIndex storageUnitIndex, NumericFormatter aformatter)
            : base(aeditormodel, afieldDelegate, aname)
        {
            // With no attribute, the storage unit comes from the caller's index, not from a field.
            Unit unit = UnitConversionManager.Current.UnitAt(storageUnitIndex);

            NumericConversionHandler = new NumericConversionHandler(unit, aformatter);
        }

        #endregion

        /// <summary>
        /// True if unitized, there is a collective storage unit to represent the column.
        /// </summary>
        public override Unit StatisticsStorageUnit
        {
            // Statistics are reported in storage units, so the collective unit of the column is
            // the storage unit.
            get { return StorageUnit; }
        }

        /// <summary>
        /// Default value.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                // The base default is taken as a storage double and shown as a view string. A
                // default that is not a boxed double throws here.
                return NumericConversionHandler.ViewStringFromStorageDouble((double)base.DefaultValue);
            }
        }

        /// <summary>
        /// Gets the display unit.
        /// </summary>
        public Unit DisplayUnit
        {
            get
            {
                // This only logs. The next line still dereferences the formatter and throws when
                // it is null.
                if (NumericFormatter == null)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "DisplayUnit", string.Format("{0} <{1}> Numeric Formatter is null!", this.Label, this.Name));
                }

                return NumericFormatter.DisplayUnit;
            }
        }

        /// <summary>
        /// Gets the display unit label.
        /// </summary>
        /// <value>The display unit label.</value>
        public string DisplayUnitLabel
        {
            get { return DisplayUnit.Label; }
        }

        /// <summary>
        /// Gets the storage unit.
        /// </summary>
        /// <value>The storage unit.</value>
        public Unit StorageUnit
        {
            get { return NumericConversionHandler.StorageUnit; }
        }

        /// <summary>
        /// Packages the FieldDefinition info and supplies a helpful EditBoxModel for UI editing.
        /// </summary>
        public NumericFormatterEditorModel NumericFormatterEditorModel()
        {
            // If reading or converting the current value fails, the editor model is seeded with
            // 1.0.
            double autosetViewValue = 1.0;
            try
            {
                autosetViewValue = NumericConversionHandler.ViewDoubleFromStorageDouble((double)this.GetValueBasic(((IDomainElementEditorModel)this.EditorModel).ElementId));
            }
            catch {}

            return FrameworkHelperLibrary.NewNumericFormatterEditorModel(NumericFormatter.Name, ((ElementEditorModelBase)this.EditorModel).NumericPresentationManager, autosetViewValue);
        }

        #region IGridColumnDefinition Interface implementation

        /// <summary>
        /// The working unit is switched to storage so the base statistics come back in storage
        /// units, then put back. It is not in a finally block, so an exception from the base call
        /// leaves the attribute in storage units.
        /// </summary>
        public override double[] GetStatistics(StatisticType[] statTypes, int elementTypeID, FilterContextCollection activeFilterContext)
        {
            // Get storage unit as double.
            UnitConversionManager.UnitIndex currWorkingIndex = (Attribute as IUnitizedField).WorkingUnitIndex;
            (Attribute as IUnitizedField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(StorageUnit);

            double[] results = base.GetStatistics(statTypes, elementTypeID, activeFilterContext);

            // Restore the working unit.
            (Attribute as IUnitizedField).WorkingUnitIndex = currWorkingIndex;
            return results;
        }

        public override object GetValue(int aid)
        {
            try
            {
                object value = GetValueBasic(aid);
                // A null or NaN value shows as the short not-available text. Any other non-double
                // value shows as empty.
                if (value == null)
                {
                    return TextManager.Current["notAvailable_short"];
                }
                else if (value is double && Double.IsNaN((double)value))
                {
                    return TextManager.Current["notAvailable_short"];
                }
                else if (!(value is double))
                {
                    return String.Empty;
                }

                return NumericConversionHandler.ViewStringFromStorageDouble((double)value);
            }
            catch (Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetValue: <" + this.Name + "> ", e.Message);
                // A read failure is logged and shows as an empty cell rather than breaking the
                // grid.
                return String.Empty;
            }
        }

        public override void SetValue(int aid, object value)
        {
            try
            {
                // Strings are typed view text and are converted to storage. Other values are
                // passed through as already in storage units.
                if (value is string)
                {
                    SetValueBasic(aid, NumericConversionHandler.StorageDoubleFromViewString((string)value));
                }
                else
                {
                    SetValueBasic(aid, value);
                }
            }
            catch (Exception e)
            {
                // A bad entry is only traced. The stored value stays as it was, and the caller is
                // not told.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "SetValue", e.Message);
            }
        }

        /// <summary>
        /// Sets the values on all of the selected elements.
        /// </summary>
        /// <param name="operation">Operation.</param>
        /// <param name="newValue">New value.</param>
        public override void SetValues(SetValuesOperation operation, object newValue)
        {
            if (!SupportsSetValues)
            {
                throw new NotSupportedException();
            }

            // Convert the value from view to storage units.
            double converted;
            switch (operation)
            {
                case SetValuesOperation.Set:
                // Scale-type operations: the entered value goes through the unit conversion. For
                // example, a view string of 3 ft with storage in metres becomes 0.9144.
                case SetValuesOperation.Multiply: // Entered value must be viewunits since there is no viewunits in multiply mode
                case SetValuesOperation.Divide:
                    // Convert the value from view to storage units.
                    if (newValue is string)
                    {
                        // The argument, newValue, is of type View Value.  
                        converted = NumericConversionHandler.StorageDoubleFromViewString((string)newValue);
                    }
                    else
                    {
                        converted = NumericConversionHandler.StorageDoubleFromViewDouble((double)newValue);
                    }
                    break;
                // Add and subtract take the value unconverted. Text that will not parse adds or
                // subtracts 0.
                case SetValuesOperation.Add:
                case SetValuesOperation.Subtract:
                    if (newValue is string)
                    {
                        converted = StringLibrary.ParseDoubleAny((string)newValue, 0.0);
                    }
                    else
                    {
                        converted = (double)newValue; // Units are the same in view and storage.
                    }
                    break;
                default:
                    // Only the five listed operations are accepted.
                    throw new IndexOutOfRangeException();
            }

            ((IGlobalEditTableEditorModel)DomainElementEditorModel).SetValues((ISelectableField)Attribute, operation, converted);
        }       

        /// <summary>
        /// Verifies that the user supplied data is a valid value for this column.
        /// </summary>
        /// <returns>
        /// Blank if no errors were encountered or a string with an explanation of the error.
        /// </returns>
        public override string Validate(object aobject)
        {
            return ValidateUnitized(aobject);
        }

        /// <summary>
        /// For use DURING onvalidate, when running in an in-edit mode
        /// </summary>
        public override string Validate(int id)
        {
            if (this.ValidateDelegate != null)
            {                
                // The local edit value is held in storage units and is converted to display units
                // before the delegate sees it. The cast throws if that value is not a double.
                return OnValidated(
                    this.ValidateDelegate(id, DisplayUnit.ConvertFrom((double)GetLocalEditValue(id), StorageUnit)));
            }
            // With no validate delegate, an in-edit value is always accepted.
            return null;
        }

        #endregion

        protected NumericConversionHandler NumericConversionHandler
        {
            get { return m_numericConversionHandler; }
            set { m_numericConversionHandler = value; }
        }

        #region Private methods

        private NumericFormatter NumericFormatter
        {
            get { return NumericConversionHandler.Formatter; }
        }
        #endregion
    }
}
