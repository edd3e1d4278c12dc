using System;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.SCADA;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Adapting.SCADA
{
    /// <summary>
    /// Edits a delay that is never stored itself: it is written as a future start time and read
    /// back as the time from now until then.
    /// </summary>
    public class DelayToStartTimeUnitizedFieldDefinition : UnitizedDomainFieldDefinition
    {
        public DelayToStartTimeUnitizedFieldDefinition(
            IElementEditorModel editormodel,
            IField delayField,
            string delayFieldName,
            object delayDefaultValue,
            NumericFormatter delayNumericFormatter,
            IField startTimeField)
            :
            base(editormodel, delayField, delayFieldName, delayDefaultValue, delayNumericFormatter)
        {
            StartTimeField = startTimeField as IEditField;
        }

        public override void SetValue(int id, object value)
        {
            // Get display numbers as a double
            var timeAsDouble = NumericConversionHandler.StorageDoubleFromViewString((string)value);

            //convert display number to seconds as a duration.
            double duration = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Seconds).ConvertFrom(timeAsDouble, StorageUnit);

            //Set the start time, the virtual attribute our delay times toggle.
            var dt = DelayToStartTimeConverter.GetFutureStartTime(duration);

            StartTimeField.SetValue(id, dt);

        }

        public override object GetValue(int id)
        {
            var startTimeValue = StartTimeField.GetValue(id);
            //determine the seconds between now and the desired startTimeValue.
            var durationInSeconds = DelayToStartTimeConverter.GetDelayInSeconds((DateTime)startTimeValue);

            // Convert the duration in seconds into the storage unit
            double duration = StorageUnit.ConvertFrom(durationInSeconds, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Seconds));

            //Get the duration converted from seconds to the display unit as a string.
            return NumericConversionHandler.ViewStringFromStorageDouble(duration);
        }

        private IEditField StartTimeField { get; set; }
    }
}
