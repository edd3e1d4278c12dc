/*
 * Adds Suction, HydCon and InitDef, each defaulting to "0.0", after the Subcatchment field of the
 * shared infiltration section.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// The Green Ampt Infiltration Input Section
    /// </summary>
    public class SwmmGreenAmptInfiltrationInputSection : SwmmInfiltrationInputSection
    {

        public const string SUCTION = "Suction";
        public const string HYD_CON = "HydCon";
        public const string INIT_DEF = "InitDef";


        public SwmmGreenAmptInfiltrationInputSection()
            : base()
        { }


        protected override void InitializeFields()
        {
            // The base call comes first so that Subcatchment precedes these fields; InitDef gets
            // no unit pair, unlike Suction and HydCon.
            base.InitializeFields();

            AddField(SUCTION, "0.0", Unit.Millimeters, Unit.Inches);
            AddField(HYD_CON, "0.0", Unit.InfiltrationRateMillimetersPerHour, Unit.InfiltrationRateInchesPerHour);
            AddField(INIT_DEF, "0.0");
        }

    } 
}
