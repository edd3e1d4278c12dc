using Syrofen.Support.Support;

namespace Syrofen.Reporting {
    /// <summary>
    /// Represents a blank line section in a report definition.
    /// </summary>
    public interface IBlankLineReportDefinitionSection : IReportDefinitionSection {

       /// <summary>
       /// This is the number of blank lines the section emits.
       /// </summary>
       int nBlankLines { get; }

    }
}
