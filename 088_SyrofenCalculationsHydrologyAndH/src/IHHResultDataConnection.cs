/*
 * Extends the result data connection with report-builder operations for one or several scenarios
 * and an Open call that takes an element ID and a scenario ID.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{
    public interface IHHResultDataConnection : IResultDataConnection
    {
        IList<IReportBuilderSection> GetReportBuilderSections(int scenarioID, IReportFilterSectionManager reportFilter);
        /// <summary>
        /// Takes a collection of scenario IDs, where GetReportBuilderSections takes a single ID,
        /// and returns one list of sections.
        /// </summary>
        IList<IReportBuilderSection> MergeReportBuilderSections(HmIDCollection scenarioIds, IReportFilterSectionManager reportFilter);
        ICollectionFieldListManager GenerateReportBuilderCollection(IList<IReportBuilderSection> sections, IReportFilterSectionManager reportFilter);
        ICollectionFieldListManager GenerateMasterNetworkSummaryCollection(HmIDCollection scenarioIDs, IReportFilterSectionManager reportFilter);
        void Open(int elementID, int scenarioID);
    }
}
