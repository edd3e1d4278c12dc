namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Implicit values from 0. DrawingQuery comes last, so adding members before it would change
    /// its value of 3.
    /// </summary>
    public enum QueryNodeType
    {
        Root,
        DomainQuery,
        Folder,
        DrawingQuery,
        // Other names the mapping part (173) uses.
        QueryElement = DomainQuery, DrawingQueryElement = DrawingQuery, QueryFolder = Folder, Item = DomainQuery, PreDefined = 4,
        // Another name the mapping part's Support folder (173) uses: the node of a drawing query.
        Query = DrawingQuery,
        File = 5,
        Name = 6,
    };

}
