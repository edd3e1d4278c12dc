/*
 * Keeps the drainage coefficient and drainage exponent fields of LID controls consistent with each
 * other. Before every get or set, DrainCoefficientField reads that element's exponent and writes
 * it as KExp into the mm/hr and in/hr drainage coefficient unit objects, so unit conversions use
 * that element's exponent. DrainExponentField does more only when it has a formatter whose display
 * unit is not the in/hr unit. In that case it reads the coefficient in mm/hr before storing a new
 * exponent, then writes the same number back afterwards.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    /// <summary>
    /// DrainCoefficientField sets DrainageCoefficientUnit and
    /// DrainageCoefficientUnit is used to override FormatTextOutput()
    /// to display proper units. This is is necessary because Drain
    /// Exponent field is a concurrent dependency on Drain Coefficient.
    /// </summary>
    public class DrainCoefficientField : SupportElementUnitizedFieldBase
    {
        /// <summary>
        /// Unit objects come from UnitConversionManager.Current and have KExp written on them, so
        /// the exponent they hold is the one from the element most recently read or written through
        /// this field.
        /// </summary>
        private DrainageCoefficientUnit _metricUnit;
        private DrainageCoefficientUnit _usUnit;
        IUnitizedField _ExpField;

        #region CTOR
        public DrainCoefficientField(IDomainDataSet domainDataSet, IFieldType fieldType, ISupportElementManagerDataBroker supportElementDataBroker)
            : base(domainDataSet, fieldType, supportElementDataBroker)
        {
            _metricUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.DrainCoeffMMPerHour) as DrainageCoefficientUnit;
            _usUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.DrainCoeffInchesPerHour) as DrainageCoefficientUnit;
        }
        #endregion     

        public override object GetValue(int elementID)
        {
            InitializeUnitsForId(elementID);
            return base.GetValue(elementID);
        }

        public override void SetValue(int elementID, object value)
        {
            InitializeUnitsForId(elementID);
            base.SetValue(elementID, value);
        }

        #region utility
        /// <summary>
        /// The exponent field is looked up again on every call. KExp is set on both units before
        /// the base get or set runs, so the base conversion sees this element's exponent rather
        /// than one left behind by a previous element.
        /// </summary>
        private void InitializeUnitsForId(int id)
        {
            InitializeField(id);
            double ExpValue = _ExpField.GetDoubleValue(id);

            _metricUnit.KExp = ExpValue;
            _usUnit.KExp = ExpValue;
        }

	    private void InitializeField(int id)
	    {
		    _ExpField = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("LIDControl_UnderdrainExponent", (int)Syrofen.Domain.SupportElementType.LIDControl);
	    }
        #endregion
    }

    /// <summary>
    /// DrainExponentField keeps the stored value of DrainCoefficientField
    /// when the exponent changes.
    /// It is an implementation of a concurrent dependency between fields.
    /// </summary>
    public class DrainExponentField : SupportElementUnitizedFieldBase
    {
        /// <summary>
        /// A null formatter turns off the coefficient rewrite in SetValue; see
        /// IsConversionNecessary.
        /// </summary>
        NumericFormatter _DrainCoefficientFormatter;
        private DrainageCoefficientUnit _metricUnit;
        private DrainageCoefficientUnit _usUnit;
        IEditField _DrainCoefficientField;

        #region CTOR
        public DrainExponentField(IDomainDataSet domainDataSet, IFieldType fieldType, ISupportElementManagerDataBroker supportElementDataBroker, NumericFormatter drainCoeffFormatter)
            : base(domainDataSet, fieldType, supportElementDataBroker)
        {
            _DrainCoefficientFormatter = drainCoeffFormatter;
            _metricUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.DrainCoeffMMPerHour) as DrainageCoefficientUnit;
            _usUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.DrainCoeffInchesPerHour) as DrainageCoefficientUnit;
        }
        #endregion

        #region public
        /// <summary>
        /// Reads the coefficient in mm/hr while the old exponent is still stored, then stores the
        /// new exponent, then writes the same mm/hr number back. The coefficient is therefore
        /// stored again once the new exponent is in place, and the order of the three calls
        /// matters.
        /// </summary>
        public override void SetValue(int elementID, object value)
        {
            if (IsConversionNecessary())
            {
                double currentValue = (double)GetValue(elementID);
                InitializeField(elementID);
                double multValue = (double)_DrainCoefficientField.GetValue(elementID);
                base.SetValue(elementID, value);
                _DrainCoefficientField.SetValue(elementID, multValue);
            }
            else
                base.SetValue(elementID, value);
        }
        #endregion

        #region utiliy

        /// <summary>
        /// The working unit is forced to mm/hr so that the number read and the number written back
        /// in SetValue are in the same unit, whatever the field's earlier working unit was.
        /// </summary>
        private void InitializeField(int elementID)
        {
            _DrainCoefficientField = (IEditField)DomainDataSet.FieldManager.SupportElementField("LIDControl_UnderdrainCoefficient", (int)Syrofen.Domain.SupportElementType.LIDControl);
            ((IUnitizedField)_DrainCoefficientField).WorkingUnitIndex = UnitConversionManager.UnitIndex.DrainCoeffMMPerHour;
        }

        /// <summary>
        /// Returns true only when a formatter exists and its display unit's name differs from the
        /// in/hr unit's name. With in/hr displayed, or with no formatter, the exponent is stored on
        /// its own.
        /// </summary>
        public bool IsConversionNecessary()
        {
            if (_DrainCoefficientFormatter == null)
                return false;

            return (_DrainCoefficientFormatter.DisplayUnit.Name != _usUnit.Name);
        }
        #endregion

    }
}
