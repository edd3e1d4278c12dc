/*
 * Builds the storage element chosen for a node. TankOrPond becomes a StructurePond, CircularPipe
 * and DoublePipe become a StructurePipe, CellularStorage and InfiltrationBasin become a
 * StructureBasin, and every other name becomes a StructureUnsupportedPond. All four classes
 * implement IStorageStructure, and GetMaxAreaInSquareMeters asks the current choice for its
 * footprint.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class StorageStructure : ElementChoice
    {
        public const string TANK_OR_POND = "TankOrPond";
        public const string CIRCULAR_PIPE = "CircularPipe";
        public const string DOUBLE_PIPE = "DoublePipe";
        public const string BOX_CULVERT = "BoxCulvert";
        public const string DOUBLE_CULVERT = "DoubleCulvert";
        public const string LINED_SOAKAWAY = "LinedSoakaway";
        public const string HOUSE_SOAKAWAY = "HouseSoakaway";
        public const string INFILTRATION_TRENCH = "InfiltrationTrench";
        public const string TRENCH_SOAKAWAY = "TrenchSoakaway";
        public const string SWALE = "Swale";
        public const string DRY_SWALE = "DrySwale";
        public const string INFILTRATION_BASIN = "InfiltrationBasin";
        public const string INFILTRATION_BLANKET = "InfiltrationBlanket";
        public const string POROUS_CARPARK = "PorousCarpark";
        public const string CELLULAR_STORAGE = "CellularStorage";
        public const string FILTER_DRAIN = "FilterDrain";


        public StorageStructure(string name) : base(name){}

        protected override Element InitializeChoiceElement(string choice)
        {
            switch (choice)
            {
                case TANK_OR_POND:
                    return new StructurePond(TANK_OR_POND);
                case CIRCULAR_PIPE:
                    return new StructurePipe(CIRCULAR_PIPE);
                case DOUBLE_PIPE:
                    return new StructurePipe(DOUBLE_PIPE);
                case CELLULAR_STORAGE:
                    return new StructureBasin(CELLULAR_STORAGE);
                case INFILTRATION_BASIN:
                    return new StructureBasin(INFILTRATION_BASIN);
                // Example: "Swale" has no case, so it becomes StructureUnsupportedPond("Swale"),
                // and its footprint is the fixed 100.0.
                default:
                    return new StructureUnsupportedPond(choice);
            }
        }

        public double GetMaxAreaInSquareMeters()
        {
            // The direct cast throws InvalidCastException if the current choice is not an
            // IStorageStructure; every element the switch above builds does implement it.
            return ((IStorageStructure)GetCurrentChoice()).GetAreaFootPrint();
        }
    }
}
