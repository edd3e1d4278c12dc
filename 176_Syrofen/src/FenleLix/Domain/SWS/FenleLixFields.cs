// The fixed-column field values of the SWS and SEC files, which FenleLixPipe, FenleLixSECConduitDef
// and FenleLixCalcOptions use; they implement IFenleLixField. Only the members they use.
using System;
using System.Globalization;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.SWS
{
    /// <summary>A text value, kept trimmed.</summary>
    public class FenleLixTextField : IFenleLixField
    {
        private string _Value = string.Empty;

        public object GetValue() { return _Value; }
        public void SetValue(object value) { _Value = value == null ? string.Empty : value.ToString(); }
        public void SetText(string text) { _Value = text.Trim(); }
        public override string ToString() { return _Value; }
    }

    /// <summary>A whole-number value (a flag or an enumerated choice).</summary>
    public class FenleLixEnumeratedField : IFenleLixField
    {
        private int _Value;

        public object GetValue() { return _Value; }
        public void SetValue(object value) { _Value = Convert.ToInt32(value, CultureInfo.InvariantCulture); }
        public void SetText(string text)
        {
            string trimmed = text.Trim();
            _Value = trimmed.Length == 0 ? 0 : (int)Math.Round(double.Parse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture));
        }
        public override string ToString() { return _Value.ToString(CultureInfo.InvariantCulture); }
    }

    /// <summary>A column the program does not use: it always writes its fixed text.</summary>
    public class FenleLixNullField : IFenleLixField
    {
        private readonly string _Text;

        public FenleLixNullField(string text) { _Text = text; }

        public object GetValue() { return _Text; }
        public void SetValue(object value) { }
        public void SetText(string text) { }
        public override string ToString() { return _Text; }
    }

    /// <summary>
    /// A number of the given kind of unit, in the file's units, written with the given number of
    /// decimals.
    /// </summary>
    public class FenleLixUnitizedField : IFenleLixField
    {
        private double _Value;

        public FenleLixUnitizedField(UnitConversionManager.UnitIndex unit, int precision = 3)
        {
            Unit = unit;
            Precision = precision;
        }

        /// <summary>
        /// A number of the given kind of measurement (length, area, flow, ...), as the pipe and SEC
        /// columns name it.
        /// </summary>
        public FenleLixUnitizedField(DimensionType dimension, int precision = 3)
        {
            Dimension = dimension;
            Precision = precision;
        }

        public UnitConversionManager.UnitIndex Unit { get; private set; }
        public DimensionType Dimension { get; private set; }
        public int Precision { get; private set; }

        public object GetValue() { return _Value; }
        public void SetValue(object value) { _Value = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
        public void SetText(string text)
        {
            string trimmed = text.Trim();
            _Value = trimmed.Length == 0 ? 0.0 : double.Parse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        public override string ToString() { return _Value.ToString("F" + Precision, CultureInfo.InvariantCulture); }
    }
}
