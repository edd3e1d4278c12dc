namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// A scenario's part of the report definition, whose sections are read under that scenario.
    /// </summary>
    public interface IScenarioSectionElement : IReportDefinitionSectionElement
    {
    }
}
