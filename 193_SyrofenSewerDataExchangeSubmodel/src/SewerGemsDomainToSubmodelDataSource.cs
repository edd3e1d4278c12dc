using System.Collections;
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Sewer.DataExchange.Submodels
{
	/// <summary>
	/// How the data in a DomainDataSet get organized into DataSources for each submodel.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "3rd-party code.")]
	public class SewerGemsDomainToSubmodelDataSource : DomainToSubmodelDataSource
	{

		#region Constructor

        /// <summary>
        /// The dictionary groups the element IDs to extract under their element type; it is handed
        /// unchanged to the base class.
        /// </summary>
        public SewerGemsDomainToSubmodelDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic)
			: base(domainDataSet, elementTypeToIDsDic)
		{
		}

		#endregion

        #region Properties

		protected override string MapDriverResourceName
		{
			get 
			{
                // Same resource as the Sewer adapters, so editing that map changes extraction for
                // every adapter in this folder.
                return "Syrofen.SewerGems.DataExchange.Submodels.MapDriver.xml";
			}
		}

		/// <summary>
		/// Each exchange opens the submodel file as a storm-sewer model.
		/// </summary>
		protected override IDataSource NewDataSource()
		{
			return new StormSewerDataSource();
		}

		#endregion
	}
}
