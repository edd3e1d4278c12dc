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
        PreDefined = 4,
        File = 5,
        Name = 6,
        // A query that asks for its parameters when run (217's demand control center lists them in its query menu).
        ParameterizedQuery = 21701,
    };

}
