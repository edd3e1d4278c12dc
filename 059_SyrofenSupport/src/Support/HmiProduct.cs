namespace Syrofen.Support.Support
{
    /// <summary>
    /// The product numbers that application descriptions give as their HmiProduct, by the names
    /// the screens compare them with: HmiProductBeta's values, and numbers of their own for the
    /// products no HmiProductBeta value stands for.
    /// </summary>
    public static class HmiProduct
    {
        public const int WaterCAD = (int)HmiProductBeta.WaterCAD;
        public const int Hammer = (int)HmiProductBeta.Hammer;
        public const int FlowMaster = (int)HmiProductBeta.Vegas;
        public const int SyrofenMethods = 36;
        public const int WastewaterCAD = 37;
        public const int Fire = 38;
        public const int SewerGEMS = (int)HmiProductBeta.SewerGEMS;
        public const int WaterGEMS = (int)HmiProductBeta.WaterGEMS;
        public const int CoreModelBuilder = 48;
        public const int FlowNetMasterWater = 46;
        public const int FlowNetMasterWaterAddIn = 47;
        // The plain water product, which opens the project-scoped SCADA simulator (217).
        public const int Water = 49;
        // The storm-sewer product that 202's parent form model tests for; its V8i release has no product code of its own here.
        public const int StormCAD = (int)HmiProductBeta.StormCAD;
        public const int StormCADV8i = (int)HmiProductBeta.StormCAD;
        // Two products 204's scenario panel offers the scenario wizard to; no product code of their own here.
        public const int DTM5Wizard = 20440;
        public const int StormCADIxsalio = 20441;
    }
}
