/*
 * Defines the coordinates table under a two-line header whose columns match the fields: the node
 * name plus X and Y, each defaulting to "0" and paired in metres and feet.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmCoordinateInputSection : SwmmInputTableSectionRegular
    {
        public const string NODE = "Node";
        public const string X_COORD = "X-Coord";
        public const string Y_COORD = "Y-Coord";


        public SwmmCoordinateInputSection() : base(SwmmSectionNames.COORDINATES) { } 

        protected override void InitializeHeader()
        {
            SectionHeader = ";;Node             X-Coord          Y-Coord\n";
            SectionHeader += ";;------------------------------------------------------------------------\n";
        }

        protected override void InitializeFields()
        {
            AddField(NODE);
            AddField(X_COORD, "0", Unit.Meters, Unit.Feet);
            AddField(Y_COORD, "0", Unit.Meters, Unit.Feet);
        }

    }
}
