namespace Syrofen.Reporting
{
    /// <summary>
    /// The element type ids of the flex tables that list pipes with their end nodes and nodes with
    /// their connected pipes. No data set holds element types of these ids; like the several-type
    /// tables' id (FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID, -2) they are negative.
    /// </summary>
    public enum ModelingElementTypeIds
    {
        PipeNodes = -3,
        ConnectedNodesAndPipes = -4
    }
}
