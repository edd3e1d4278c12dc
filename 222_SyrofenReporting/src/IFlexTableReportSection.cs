using System.Linq;

using Syrofen.Support.User;
using Syrofen.Support.Support;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Reporting {
    /// <summary>
    /// Provides functionality to allow the creation of <see cref="IReportSection"/>s
    /// from <see cref="FlexTableManagerElement"/> objects.
    /// </summary>
    public interface IFlexTableReportSection : ITabularReportSection, IReportDefinitionSection {
        /// <summary>
        /// The index is a column position within the flex table that GetFlexTableElement returns.
        /// </summary>
        FlexTableColumnDefinition GetFlexTableColumnDefinitionAt( int index );
        FlexTableManagerElement GetFlexTableElement();
    }
}
