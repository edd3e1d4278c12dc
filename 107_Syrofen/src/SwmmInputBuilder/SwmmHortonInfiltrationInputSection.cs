/*
 * Extends the shared infiltration section with five Horton fields, each defaulting to "0", added
 * after its Subcatchment field.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// The Horton Infiltration Input Section
    /// </summary>
    public class SwmmHortonInfiltrationInputSection : SwmmInfiltrationInputSection
    {
        public const string MAX_RATE = "MaxRate";
        public const string MIN_RATE = "MinRate";
        public const string DECAY = "Decay";
        public const string REGEN = "Regen";
        public const string MAX_INFIL = "MaxInfil";

        public SwmmHortonInfiltrationInputSection() : base()
        { }


        protected override void InitializeFields()
        {
            // Calling the base first keeps Subcatchment ahead of these fields.
            base.InitializeFields();

            AddField(MAX_RATE, "0", Unit.InfiltrationRateMillimetersPerHour, Unit.InfiltrationRateInchesPerHour);
            AddField(MIN_RATE, "0", Unit.InfiltrationRateMillimetersPerHour, Unit.InfiltrationRateInchesPerHour);
            // Decay and Regen use the same unit in both systems; only MaxRate, MinRate and
            // MaxInfil have different metric and US units.
            AddField(DECAY, "0", Unit.PerHour, Unit.PerHour);
            AddField(REGEN, "0", Unit.Days, Unit.Days);
            AddField(MAX_INFIL, "0", Unit.Millimeters, Unit.Inches);
        }
    } 
}
