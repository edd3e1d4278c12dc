using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.Bentley
{
    /// <summary>
    /// Storm event group. ActiveReturnEvent starts as NOT_SET until a return event is picked.
    /// </summary>
    public class Rainfall : SupportElement
    {
        public const int NOT_SET = -1;

        #region Creation

        public Rainfall(string label)
        {
            ActiveReturnEvent = NOT_SET;
            Label = label;
        }

        #endregion

        #region Properties

        public int ActiveReturnEvent { get; set; }

        public override string ItemType
        {
            get { return "StormEventGroup"; }
        }

        public override SupportElementType SupportElementType
        {
            get { return SupportElementType.StormEventGroup; }
        }

        #endregion

        protected override void InitializeFields()
        {
            // The defaults are integers (100 and 0) while the declared type is String.
            // The group type and the location are enumerated (no unit) in 139's schema, and M5-60 is the
            // MDX file's depth in millimetres (as 202's UK standard IDF code reads it).
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("StormEventGroupType", 100, FieldDataType.Text));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("UKStandardType_R", 0.0d, FieldDataType.Real, UnitConversionManager.UnitIndex.UnitlessUnit));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("UKStandardType_M560", 0.0d, FieldDataType.Real, UnitConversionManager.UnitIndex.Millimeters));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("UKStandardLocation", 0, FieldDataType.Text));
        }
    }
}
