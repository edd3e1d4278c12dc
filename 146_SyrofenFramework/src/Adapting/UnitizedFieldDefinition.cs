/*
 * Presents a numeric field in a display unit while storing it in the attribute's storage unit. A
 * NumericConversionHandler, built from the storage unit and a NumericFormatter, turns stored
 * doubles into view strings on read and parses view strings back into storage doubles on write and
 * during validation. GetValueAt and SetValueAt trace conversion errors and swallow them, so bad
 * input leaves the value untouched and reads fall back to text. The formatter comes from the
 * presentation manager by type name unless one is passed in.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;

namespace Syrofen.Framework.Adapting
    {
    /// <summary>
    /// Summary description for UnitizedFieldDefinition.
    /// </summary>
    public class UnitizedFieldDefinition : FieldDefinition, IUnitizedFieldDefinition, IUnitizedFieldDefinitionWithFormatting
        {
        #region Constructors

        public UnitizedFieldDefinition(IElementEditorModel aam, IField aad)
            : this(aam, aad, null) {}

        public UnitizedFieldDefinition(IElementEditorModel aam, IField aad, string asName)
            : base(aam, aad, asName)
            {
            // With a null model no formatter is set here, so the handler stays null until
            // NumericFormatter is assigned; members that convert values need that to happen first.
            if (aam != null)
                {
                NumericFormatter = DisconnectedElementEditorModel.NumericPresentationManager[TypeDefinitionName];
                } // end if aam != null

            } // end UnitizedFieldDefinition

        public UnitizedFieldDefinition(IElementEditorModel aam, IField aad, string asName, NumericFormatter aformatter)
            : base(aam, aad, asName)
            {
            NumericFormatter = aformatter;
            } // end UnitizedFieldDefinition

        #endregion Constructors

        #region Data Members
        NumericConversionHandler m_numericconversionhandler;
        #endregion Data Members

        #region Public IFieldDefinition members
        public Unit DisplayUnit
            {
            get { return NumericFormatter.DisplayUnit; }
            }

        public string DisplayUnitLabel
            {
            get { return DisplayUnit.Label; }
            }

        public Unit StorageUnit
            {
            get { return AttributeDefinition.StorageUnit; }
            }

        #endregion Public IFieldDefinition members

        #region Factory
        /// <summary>
        /// Builds an editor model for the formatter, seeded with the current position's stored
        /// value converted to display units. That value must be a boxed double, as the cast
        /// requires.
        /// </summary>
        public virtual NumericFormatterEditorModel NumericFormatterEditorModel()
            {
            string numericFormatterName = NumericFormatter.Name;
            double displayStringForSelectedValue = NumericConversionHandler.
                ViewDoubleFromStorageDouble((double) base.GetValueAt(EditorModel.Position));

            return FrameworkHelperLibrary.
                NewNumericFormatterEditorModel(numericFormatterName,
                DisconnectedElementEditorModel.NumericPresentationManager,
                displayStringForSelectedValue);
            }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns the short "not available" text for null, the no-data text for NaN, and otherwise
        /// the view string. Any exception, such as a stored value that is not a double, is traced
        /// at Debug level and yields an empty string.
        /// </summary>
        public override object GetValueAt(int aposition)
            {
            try
                {
                object objectModelValue = base.GetValueAt(aposition);
                if (objectModelValue == null)
                    {
                    return TextManager.Current["notAvailable_short"];
                    }

                if (objectModelValue is double && (double.IsNaN((double) objectModelValue)) == true)
                    {
                    return TextManager.Current["NoDataAvailable_ShortText"];
                    }


                string stringAttributeValue = NumericConversionHandler.ViewStringFromStorageDouble((double)objectModelValue);
                return stringAttributeValue;
                }

            catch (Exception e)
                {
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "GetValueAt", e.Message);
                }

            return string.Empty;
            } // end GetValueAt

        /// <summary>
        /// Strings are parsed from display units into a storage double before storing; other values
        /// are stored as given, with no unit conversion. A failure is traced and not rethrown, so
        /// the caller gets no error.
        /// </summary>
        public override void SetValueAt(int aposition, object avalue)
            {
            try
                {
                if (avalue is string)
                    {
                    base.SetValueAt(aposition, NumericConversionHandler.StorageDoubleFromViewString((string)avalue));
                    }
                else
                    {
                    base.SetValueAt(aposition, avalue);
                    }
                }

            catch(Exception e)
                {
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "SetValueAt", e.Message);
                }
            } // end SetValueAt

        /// <summary>
        /// A missing default is treated as 0.0, converted to display units and returned as text.
        /// </summary>
        public override object DefaultValue
            {
            get
                {
                object val = base.DefaultValue;
                if (val == null) val = 0.0;
                return NumericConversionHandler.ViewStringFromStorageDouble((double)val);
                } // end get
            } // end DefaultValue

        /// <summary>
        /// Unit checks from ValidateUnitized come first, and their message goes through
        /// OnValidated. Only then is aobject, which must be a string, converted to storage units
        /// and checked by the choice validator using the storage-to-view factor.
        /// </summary>
        public override string Validate(object aobject)
            {
            string strResult = ValidateUnitized(aobject);
            if (strResult != null)
                {
                return OnValidated(strResult);
                }

            double doubleModelValue = NumericConversionHandler.StorageDoubleFromViewString((string) aobject);
            return ChoiceValidater.Value(doubleModelValue, NumericConversionHandler.StorageToViewFactor());
            } // end Validate

        /// <summary>
        /// The position is ignored; validation is the same at every position.
        /// </summary>
        public override string ValidateAt(int aiPosition, object aobject)
            {
            return Validate(aobject);
            }

        /// <summary>
        /// A DateTimeFormatter decides through HasUnitToDisplay; every other formatter shows the
        /// unit text.
        /// </summary>
        public bool ShowDisplayUnitText
            {
            get
                {
                if (NumericFormatter is DateTimeFormatter)
                    {
                    return ((DateTimeFormatter) NumericFormatter).HasUnitToDisplay;
                    }
                return true;
                }
            }
        #endregion


        #region Protected and Private Members
        /// <summary>
        /// Setting a formatter replaces the whole conversion handler, pairing the formatter with
        /// StorageUnit, which comes from the attribute definition set up by the base constructor.
        /// </summary>
        protected virtual NumericFormatter NumericFormatter
            {
            get 
                {
                return NumericConversionHandler.Formatter; 
                }
            set 
                { 
                SetNumericConversionHandler(new NumericConversionHandler(StorageUnit, value)); 
                }
            } 

        protected void SetNumericConversionHandler(NumericConversionHandler ahandler)
            {
            m_numericconversionhandler = ahandler;
            }

        protected NumericConversionHandler NumericConversionHandler
            {
            get { return m_numericconversionhandler; }
            }


        #endregion Protected and Private Members

        } // end class UnitizedFieldDefinition
    } // end namespace Syrofen.Framework.Adapting
