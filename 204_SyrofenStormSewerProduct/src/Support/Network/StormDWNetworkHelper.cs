#region Using Directives

using System.Collections;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

#endregion

namespace Syrofen.StormSewerProduct.Support.Network
{
	/// <summary>
	/// Builds the dynamic-wave network parser (branches, loops, pump stations) of a data set's
	/// active scenario, for the traces, branch labelling and sorting that walk the network.
	/// The storm engine's input and builder types are made here; SewerDWNetworkHelper supplies
	/// the sewer ones.
	/// </summary>
	public class StormDWNetworkHelper
	{
		#region Fields

		private readonly IDomainApplicationModel m_ApplicationModel;
		protected bool m_forLongestBranchSearch;

		#endregion

		#region Constructors

		public StormDWNetworkHelper( IDomainApplicationModel appModel )
			: this( appModel, false )
		{ }

		public StormDWNetworkHelper( IDomainApplicationModel appModel, bool forLongestBranchSearch )
		{
			m_ApplicationModel = appModel;
			m_forLongestBranchSearch = forLongestBranchSearch;
		}

		#endregion

		#region Properties

		public IDomainApplicationModel ApplicationModel
		{
			get { return m_ApplicationModel; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Reads the network of the data set's active scenario and parses it. The parser is null
		/// when the builder stops before parsing (too few outfalls or nodes, failed pump stations).
		/// </summary>
		public ParsingResultTypeEnum CreateDWNetworkParser( IDomainDataSet domainDataSet, out IHFLDNetworkParser networkParser )
		{
			networkParser = null;
			ArrayList userNotificationList = new ArrayList();
			using (DomainNetworkElementInput networkInput = NewDomainNetworkElementInput( domainDataSet ))
			{
				SupportElementElementInput supportInput = new SupportElementElementInput( domainDataSet );
				InputData inputData = NewInputData( domainDataSet, networkInput, supportInput, userNotificationList );
				global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder builder = NewNetworkBuilder( networkInput, inputData );
				return builder.CreateNetworkParser( new NullProgressIndicator(), out networkParser );
			}
		}

		#endregion

		#region Overridables

		protected virtual global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder NewNetworkBuilder( DomainNetworkElementInput networkInput, InputData inputData )
		{
			return new global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder( networkInput, inputData, null, ApplicationModel.NumericFormatterMap, null, false, m_forLongestBranchSearch );
		}

		protected virtual DomainNetworkElementInput NewDomainNetworkElementInput( IDomainDataSet domainDataSet )
		{
			return new DomainNetworkElementInput( domainDataSet );
		}

		protected virtual InputData NewInputData( IDomainDataSet domainDataSet, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, ArrayList userNotificationList )
		{
			return new InputData( domainDataSet.ScenarioManager.ActiveScenarioID, networkInput, supportInput, userNotificationList, ApplicationModel.NumericFormatterMap );
		}

		#endregion
	}
}
