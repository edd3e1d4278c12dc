namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Values are explicit and out of order. Combined is Predefined + 1, which is 3, and Project is
    /// 15. default(QueryElementManagerType) is 0, which is not a member.
    /// </summary>
    public enum QueryElementManagerType
    {
        Project = 15,
        Shared = 1,
        Predefined = 2,
        Combined = Predefined + 1,
        // Other names the mapping part (173) uses.
        ProjectQuery = Project, ProjectQueryManager = Project, ProjectQueryElementsManager = Project, SharedQuery = Shared, SharedQueryManager = Shared, SharedQueryElementsManager = Shared, PredefinedQuery = Predefined, PredefinedQueryManager = Predefined, PredefinedQueryElementsManager = Predefined,
        // Another name the mapping part's Support folder (173) uses: the manager of the predefined drawing queries.
        SpatialValueQuery = Predefined,
        Drawing = 16,
        DynamicViewsFile = 17,
        Independent = 18,
        Workspace = 19,
    }
}
