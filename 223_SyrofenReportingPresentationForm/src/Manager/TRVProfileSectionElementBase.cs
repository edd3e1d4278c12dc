using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{	
	/// <summary>
	/// Base class to use for sections that want to use profile graphs
	/// </summary>
    public abstract class TRVProfileSectionElementBase : ReportDefinitionSectionElementBase
    {
        #region Constructors

        public TRVProfileSectionElementBase(IReportElement parent, IDomainProject domainProject)
            : base(parent, domainProject)
        {
            // Default profile graph type
            TRVProfileGraphType = 1;
        }

        #endregion

        /// <summary>
        /// The the TRVProfileGraph id is the id of the element used
        /// to backup the graph information.
        /// </summary>
        public int TRVProfileID { get; set; }

        /// <summary>
        /// The type of graph to be displayed.
        /// </summary>
        public int TRVProfileGraphType { get; set; }

        /// <summary>
        /// The time to reference to from time series graph types
        /// </summary>
        public double Times { get; set; }
    }
}
