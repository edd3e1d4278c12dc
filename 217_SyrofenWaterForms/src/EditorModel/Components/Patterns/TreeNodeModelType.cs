namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    /// <summary>
    /// Node types that the pump pattern node model refuses as drop targets, named by it; numbered
    /// apart from every PatternCategoryEnum value so that no
    /// pattern node is taken for one of them.
    /// </summary>
    public sealed class TreeNodeModelType
    {
        private TreeNodeModelType()
        {
        }

        public const int Utility = 21711;
        public const int Scenario = 21712;
        public const int Simulation = 21713;
        public const int Report = 21714;
    }
}
