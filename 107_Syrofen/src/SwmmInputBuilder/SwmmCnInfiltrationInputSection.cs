/*
 * Adds curve-number infiltration columns after the base infiltration fields: CurveNum defaults to
 * "3", HydCon is in mm/h or in/h, and Regen is in days with a default of 0.1.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmCnInfiltrationInputSection : SwmmInfiltrationInputSection
    {
        public const string CURVENUM = "CurveNum";
        public const string HYDCON = "HydCon";
        public const string REGEN = "Regen";

        public SwmmCnInfiltrationInputSection() {}

        protected override void InitializeFields()
        {
            base.InitializeFields();
            AddField(CURVENUM, "3");
            AddField(HYDCON, "0", Unit.MilliMetersPerHour, Unit.InchesPerHour);
            AddField(REGEN, "0.1", Unit.Days, Unit.Days);
        }
    }
}
