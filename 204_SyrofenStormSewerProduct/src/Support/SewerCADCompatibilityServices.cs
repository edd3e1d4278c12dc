namespace Syrofen.StormSewerProduct.Support
{
    /// <summary>
    /// Compatibility names for models of the sewer product's other editions. Its caller is
    /// StormSewerProductProject, which switches calculation options off the FenleLix edition's
    /// urban solver sub-engine when a model saved by that edition is opened in another one; only
    /// the members it reads are here.
    /// </summary>
    public static class SewerCADCompatibilityServices
    {
        /// <summary>
        /// The sub-engines stored in HmiActiveSubNumericalEngine that the project switches.
        /// The stored ids of these two sub-engines are held nowhere in the project (the known
        /// engines' ids are in GenericStormSewerCalcOptionsEditorModelBase), so the values are
        /// left to the compiler's order.
        /// </summary>
        public enum EngineSubEngineType
        {
            FenleLixUrbanSolver,
            HAMMethod
        }
    }
}
