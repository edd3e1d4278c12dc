/*
 * Extends the link field set with gutter-specific physical fields, so a gutter link syncs both the
 * shared link columns and its own. It reports the gutter link manager as its element type. Its
 * field setup runs the base setup first, then adds eight fields in the Physical alternative, then
 * sets the initialized flag.
 */
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.InRoads
{
    /// <summary>
    /// Link parent processor plus gutter element processor
    /// </summary>
    public class SyrofenGutterProcessor : SyrofenLinkProcessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyrofenGutterProcessor"/> class.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        /// <param name="units">The units.</param>
        public SyrofenGutterProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        { }

        /// <summary>
        /// Reports the gutter link manager, as an int, in place of the base link manager that the
        /// parent returns.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.GutterLinkElementManager;
        }

        /// <summary>
        /// Set up data model
        /// </summary>
        /// <param name="useUdx">if set to <c>true</c> [use UDX].</param>
        protected override void InitializeFields(bool useUdx)
        {
            // Runs first so that all shared link, conduit, geometry and topology fields are
            // registered before the gutter fields are added to them.
            base.InitializeFields(useUdx);
            // One Physical alternative ID serves every gutter field below.
            int elementID = GetAlternativeId(AlternativeType.PhysicalAlternative);

            // Gutter element in "Physical" Alt
            AddAlternativeField(
                "Physical_GutterManningsN", AlternativeType.PhysicalAlternative,
                DomainElementType.GutterLinkElementManager, elementID);

            AddAlternativeField(
                "GutterShape", AlternativeType.PhysicalAlternative, DomainElementType.GutterLinkElementManager,
                elementID);

            // Bottom width and maximum depth carry the length unit; slopes, Manning's n, shape and
            // the depressed flag are passed with no unit.
            AddAlternativeField(
                "Physical_DitchBottomWidth", AlternativeType.PhysicalAlternative,
                DomainElementType.GutterLinkElementManager, elementID, Units.LengthUnit);

            AddAlternativeField(
                "GutterShapeType_LeftSideSlope", AlternativeType.PhysicalAlternative,
                DomainElementType.GutterLinkElementManager, elementID);

            AddAlternativeField(
                "GutterShapeType_RightSideSlope", AlternativeType.PhysicalAlternative,
                DomainElementType.GutterLinkElementManager, elementID);

            AddAlternativeField(
                "Physical_MaximumGutterDepth", AlternativeType.PhysicalAlternative,
                DomainElementType.GutterLinkElementManager, elementID, Units.LengthUnit);

            AddAlternativeField(
                "Physical_GutterCrossSlope", AlternativeType.PhysicalAlternative,
                DomainElementType.GutterLinkElementManager, elementID);

            AddAlternativeField("Physical_DepressedGutter", AlternativeType.PhysicalAlternative,
                DomainElementType.GutterLinkElementManager, elementID);
            // Set again here because the base setup already set it once its own fields were added.
            Initialized = true;
        }
    }
}
