/*
 * Defines the PAVEMENT layer table for LID controls. The base columns come first, then thickness
 * in millimetres or inches, permeability as an infiltration rate and three unitless values, all
 * defaulting to ZERO.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLIDControlPavementSubsection : SwmmLIDControlSubsectionBase
    {
        protected override string Layer
        {
            get { return "PAVEMENT"; }
        }

        public const string THICKNESS = "Thickness";
        public const string VOID_RATIO = "VoidRatio";
        public const string IMPERVIOUS_SURFACE_FRACTION = "ImperviousSurfaceFraction";
        public const string PERMEABILTY = "Permeability";
        public const string CLOGGING_FACTOR = "CloggingFactor";
        
        protected override void InitializeFields()
        {
            base.InitializeFields();

            AddField(THICKNESS, ZERO, Unit.Millimeters, Unit.Inches);
            // Void ratio, impervious fraction and clogging factor are plain fields, so only text
            // values can be set on them.
            AddField(VOID_RATIO, ZERO);
            AddField(IMPERVIOUS_SURFACE_FRACTION, ZERO);
            AddField(PERMEABILTY, ZERO, Unit.InfiltrationRateMillimetersPerHour, Unit.InfiltrationRateInchesPerHour);
            AddField(CLOGGING_FACTOR, ZERO);
        }        
        
        public SwmmLIDControlPavementSubsection()
        {
        }
    }
}
