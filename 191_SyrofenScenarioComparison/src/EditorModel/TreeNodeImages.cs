namespace Syrofen.ScenarioComparison.EditorModel
{
    /// <summary>
    /// Indexes of the comparison tree's images, in the order TreeViewUserControl adds them to the
    /// tree's image list.
    /// </summary>
    public enum TreeNodeImages
    {
        InvalidImageIndex = -1,
        ScenarioComparisonTreeNodeImage = 0,
        AlternativeTypeTreeNodeImage = 1,
        AlternativesTreeNodeImage = 2,
        IncomparableAlternativeTypeTreeNodeImage = 3,
        CalculationOptionsTreeNodeImage = 4,
        IncomparableCalculationOptionsTreeNodeImage = 5,
        ScenarioComparisonResultTreeNodeImage = 6,
        InvalidScenarioTreeNodeImage = 7
    }
}
