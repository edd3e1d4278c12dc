/*
 * Describes the SURFACE layer of an LID control. It adds storage depth, vegetative cover,
 * roughness, surface slope and swale side slope after the base's Label and Layer fields.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLIDControlSurfaceSubsection : SwmmLIDControlSubsectionBase
    {
        #region Constants
        public const string STORAGE_DEPTH = "StorageDepth";
        public const string VEGETATIVE_COVER = "VegeCover";
        public const string SURFACE_ROUGHNESS = "SurfaceRoughness";
        public const string SURFACE_SLOPE = "SurfaceSlope";
        public const string SWALE_SIDE_SLOPE = "SwaleSideSlope";
        #endregion Constants

        protected override void InitializeFields()
        {
            base.InitializeFields();
            // Only storage depth and surface slope carry unit pairs; swale side slope defaults to
            // "5.0" and the rest default to "0".
            AddField(STORAGE_DEPTH, "0", Unit.Millimeters, Unit.Inches);
            AddField(VEGETATIVE_COVER, "0");
            AddField(SURFACE_ROUGHNESS, "0");
            AddField(SURFACE_SLOPE, "0", Unit.PercentSlope, Unit.PercentSlope);
            AddField(SWALE_SIDE_SLOPE, "5.0");
        }

        protected override string Layer
        {
            get { return "SURFACE"; }
        }
    }
}
