namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
    /// <summary>
    /// The kinds of a pond outlet structure's riser, weir and culvert that the outlet structure
    /// property grid tells apart to pick a structure's capacity table.
    /// </summary>
    public static class PondPack
    {
        public enum CustomRiserFlowType
        {
            OrificeFlow = 0,
            WeirFlow = 1
        }

        public enum WeirType
        {
            BroadCrestedWeir = 0,
            ContractedRectangularWeir = 1,
            VNotchWeir = 2
        }

        public enum CulvertType
        {
            Traditional = 0,
            StandpipeCulvert = 1
        }
    }
}
