/*
 * Describes the STORAGE layer of an LID control, adding height, void ratio, conductivity and
 * clogging factor after the base's Label and Layer fields.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLIDControlStorageSubsection : SwmmLIDControlSubsectionBase
    {
        #region Constants
        public const string HEIGHT = "Height";
        public const string VOID_RATIO = "VoidRatio";
        public const string CONDUCTIVITY = "Conductivity";
        public const string CLOGGING_FACTOR = "CloggingFactor";
        #endregion Constants

        protected override string Layer { get { return "STORAGE"; } }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            
            AddField(HEIGHT, "0", Unit.Millimeters, Unit.Inches);
            // Void ratio is the only field here that does not default to "0", and it is added with
            // no unit pair.
            AddField(VOID_RATIO, "1.0");
            AddField(CONDUCTIVITY, "0", Unit.InfiltrationRateMillimetersPerHour, Unit.InfiltrationRateInchesPerHour);
            AddField(CLOGGING_FACTOR, "0");
        }
    }
}
