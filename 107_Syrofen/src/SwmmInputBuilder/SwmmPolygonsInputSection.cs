/*
 * Defines the polygon vertex table. Each row holds one subcatchment's X and Y coordinate,
 * converted between meters and feet and defaulting to "0".
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmPolygonsInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string SUBCATCHMENT = "Subcatchment";
        public const string X_COORD = "XCoord";
        public const string Y_COORD = "YCoord";
        #endregion Constants

        /// <summary>
        /// The section label is passed in mixed case, "Polygons", not in upper case like the other
        /// sections in this group.
        /// </summary>
        public SwmmPolygonsInputSection()
            : base("Polygons")
        {            
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            AddField(SUBCATCHMENT);
            AddField(X_COORD, "0", Unit.Meters, Unit.Feet);
            AddField(Y_COORD, "0", Unit.Meters, Unit.Feet);
        }
    }
}
