/*
 * Edits an adjustment amount whose units depend on the operation chosen in the same row. GetValue
 * and SetValue read the operation type from the supplied field definition. Add, Subtract and Set
 * convert through a handler built from the virtual storage unit and display formatter. Multiply
 * and Divide use the base handler built from the constructor's formatter. Values are held as
 * storage doubles through GetValueBasic and SetValueBasic.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Scenarios;

namespace Syrofen.Water.Forms.Adapting.Scenarios
{

    public class AdjustmentsUnitizedFieldDefinition : UnitizedDomainFieldDefinition
    {
        public AdjustmentsUnitizedFieldDefinition(IElementEditorModel aeditorModel, 
                                                  IField            attribute, 
                                                  string            name, 
                                                  object            defaultValue, 
                                                  NumericFormatter  formatter,
                                                  IField            operationField,
                                                  IDomainFieldDefinition operationTypeFD,
                                                  NumericFormatter  virtualDisplayFormatter,
                                                  Unit              virtualStorageUnit)
        : base(aeditorModel, attribute, name, defaultValue, formatter)
         {
            m_fieldOperation = operationField;
            m_fdOperationType = operationTypeFD;
            m_formatterVirtualDisplay = virtualDisplayFormatter;
            m_unitVirtualStorageUnit = virtualStorageUnit;
            // Built once here, so the virtual unit and formatter are fixed at construction.
            VirtualNumericConversionHandler = new NumericConversionHandler(VirtualStorageUnit, VirtualDisplayFormatter);
        }

        public override object GetValue(int aid)
        {
            try
            {
                object t;
                t = GetValueBasic(aid);
                // An unset value shows the short not-available text instead of a number.
                if (t == null)
                {
                    return TextManager.Current["notAvailable_short"];
                }

                // The operation is read for the same row on every call, so changing it switches
                // the units in which the stored number is shown without changing the number. For
                // example, a stored 2.0 is formatted by the virtual handler under Add but by the
                // base handler under Multiply.
                AdjustmentsType adjustmentsType = (AdjustmentsType)OperationTypeFieldDefinition.GetValue(aid);

                string returnValue;

                switch (adjustmentsType)
                {
                    case AdjustmentsType.Add:
                    case AdjustmentsType.Subtract:
                    case AdjustmentsType.Set:
                        returnValue =  VirtualNumericConversionHandler.ViewStringFromStorageDouble((double)t);
                        break;
                    case AdjustmentsType.Multiply:
                    case AdjustmentsType.Divide:
                        returnValue = base.NumericConversionHandler.ViewStringFromStorageDouble((double)t);
                        break;
                    // Unrecognized operation types fall back to the virtual handler for display.
                    default:
                        returnValue = VirtualNumericConversionHandler.ViewStringFromStorageDouble((double)t);
                        break;
                }

                return returnValue;

            }
            catch (System.Exception exp)
            {
                // Any failure, including a stored value that is not a boxed double, is traced at
                // Debug level and shown as an empty string.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "GetValue: <" + Name + "> ", exp.Message);
                return string.Empty;
            }
        }

        public override void SetValue(int aid, object value)
        {
            // Only strings are parsed; any other value is stored as given with no unit conversion.
            if (value is string)
            {
                AdjustmentsType adjustmentsType = (AdjustmentsType)OperationTypeFieldDefinition.GetValue(aid);
                // With an unrecognized operation type no case matches and the string input is not
                // stored.
                switch (adjustmentsType)
                {
                    case AdjustmentsType.Add:
                    case AdjustmentsType.Subtract:
                    case AdjustmentsType.Set:
                        SetValueBasic(aid, VirtualNumericConversionHandler.StorageDoubleFromViewString((string)value));
                        break;
                    case AdjustmentsType.Multiply:
                    case AdjustmentsType.Divide:
                        SetValueBasic(aid, base.NumericConversionHandler.StorageDoubleFromViewString((string)value));
                        break;
                }
            }
            else
                SetValueBasic(aid, value);
        }

        IField OperationTypeField                            {get{return m_fieldOperation;}}
        NumericFormatter VirtualDisplayFormatter          {get{return m_formatterVirtualDisplay;}}
        IDomainFieldDefinition OperationTypeFieldDefinition { get { return m_fdOperationType; } }
        Unit VirtualStorageUnit { get { return m_unitVirtualStorageUnit; } }

        NumericConversionHandler VirtualNumericConversionHandler { get { return m_virtualNumericConversionHandler; } set { m_virtualNumericConversionHandler = value; } }

        private IField m_fieldOperation;
        private IDomainFieldDefinition m_fdOperationType;
        private NumericFormatter m_formatterVirtualDisplay;
        private Unit m_unitVirtualStorageUnit;
        NumericConversionHandler m_virtualNumericConversionHandler;
    }
}
