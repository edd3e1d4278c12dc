/*
 * Declares a disposable factory that adds report sections for generators and lists field
 * definitions for detail sections.
 */
using System;
using System.Collections;

using Syrofen.Framework.Support;

namespace Syrofen.Reporting.Presentation.XtraReports
{
    public interface IReportSectionFactory : IDisposable
    {
        IReportSection AddReportSectionFor(
            IReportGenerator generator, IReportDefinitionSection sectionDefinition);

        IList GetFieldDefinitionsFor(
            IReportDetailsSection section);
    }
}
