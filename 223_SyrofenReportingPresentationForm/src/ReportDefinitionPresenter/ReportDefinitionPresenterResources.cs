namespace Syrofen.Reporting.Presentation.Forms.ReportDefinitionPresenter
{
    /// <summary>
    /// The endings of the text keys that label the report tree's nodes and menu items: a section
    /// type's name plus NODE_LABEL (or NODE_LABEL2, its second wording).
    /// </summary>
    public static class ReportDefinitionPresenterResources
    {
        public const string NODE_LABEL = "NodeLabel";
        public const string NODE_LABEL2 = "NodeLabel2";
    }
}
