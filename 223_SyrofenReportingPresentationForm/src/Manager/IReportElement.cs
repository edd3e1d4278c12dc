using System.Collections.Generic;
using Syrofen.Reporting;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// A component of a report that has one or more attributes.
    /// </summary>
    public interface IReportElement
    {
        /// <summary>
        /// Gets the type of report section that the element represents.
        /// </summary>
        SectionType SectionType { get; }

        /// <summary>
        /// Gets the attribute fields contained in the element.
        /// </summary>
        FieldCollection Attributes { get; }

        /// <summary>
        /// Gets the field with the supplied name contained in the element.
        /// </summary>
        IField Field(string field);

        /// <summary>
        /// Gets the sub-sections contained in the element.
        /// </summary>
        IList<IReportDefinitionSectionElement> Sections { get; }

        /// <summary>
        /// Whether the element is shown expanded in the editor.
        /// </summary>
        bool Expanded { get; set; }

        /// <summary>
        /// Returns a new report element of the same kind as this one.
        /// </summary>
        IReportElement Duplicate();
    }
}
