using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Network.Algorithm;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Network
{
	/// <summary>
	/// This class constructs a functionally profileable network  and originalDatSetElementId-to-length
	/// dictionary that can be passed to the profiling algorithm for Hammer and Sewer.
	/// </summary>
	public class StormSewerProductProfileShortestPathHelper : ProfileShortestPathHelperBase
	{
		#region Construction
		/// <summary>
		/// Constructs a functionally profileable network and element-idToLength dictionary for Hammer/Sewer/Storm.
		/// </summary>
		/// <param name="domainDataSet">The dataset belonging to the project you want to run a profile on.</param>
		public StormSewerProductProfileShortestPathHelper( IDomainDataSet domainDataSet ) : base( domainDataSet )
		{
		}
		#endregion //Construction

		#region Overridables
		/// <summary>
		/// Constructs the search object for Hammer.
		/// </summary>
		/// <returns>A <see cref="Syrofen.Network.Algorithm.HmiDijkstraSearch"/>.</returns>
		protected override HmiDijkstraSearch GetSearchObject() 
		{ 
			return new HmiDijkstraSearch(m_hmiNetwork);
		}
		/// <summary>
		/// Gets the appropriate network builder for Hammer.
		/// </summary>
		/// <returns>A <see cref="Syrofen.NetworkBuilder.NetworkBuilderBase"/>.</returns>
		protected override NetworkBuilderBase GetNetworkBuilder() 
		{
			return new StormNetworkBuilder(m_domaindataset);
		}
		/// <summary>
		/// Creates and returns the Hammer-specific pipeID-to-length dictionary for use in creating 
		/// WSP profiles.
		/// </summary>
		/// <returns>A <see cref="System.Collections.IDictionary"/>.</returns>
		protected override IDictionary GetPipeIdToLengthList()
		{

			IDomainElementManager LinkManager = m_domaindataset.DomainElementManager( (int)ModelingElementType.Link);

			IResultNonTimeVariantField UnitedLengthField = (IResultNonTimeVariantField)LinkManager.ResultField("DerivedLinkResults_UnifiedLength", 
				"GravityDerivedEngine", 
				"DerivedLinkResults");

			HmIDCollection linkTypesThatCanBeProfiled = GetLinkTypesThatCanBeProfiled( m_domaindataset );

			// The lengths are read for the active scenario only, so the dictionary must be rebuilt
			// after the active scenario changes.
			IDictionary returnList = UnitedLengthField.GetValues( linkTypesThatCanBeProfiled, m_domaindataset.ScenarioManager.ActiveScenarioID );
			
			// Entries are copied into a new Hashtable so that CreateNetwork can add keys to the
			// result without touching the dictionary returned by the field.
			IDictionary cleanDictionary = new Hashtable( returnList.Count );
			IDictionaryEnumerator dictionaryEnumerator = returnList.GetEnumerator();
			while( dictionaryEnumerator.MoveNext() )
			{
				cleanDictionary.Add( dictionaryEnumerator.Key, dictionaryEnumerator.Value );
			}

			return cleanDictionary;
		}
		/// <summary>
		/// Converts the network into a profileable format (<see cref="Syrofen.Network.HmiNetwork"/> 
		/// is also functional, but not profileable - there is an extra step in the operation).
		/// </summary>
		/// <param name="networkBuilder">The network builder that contains a cached, functional network.</param>
		/// <returns>A <see cref="Syrofen.Network.HmiNetwork"/>.</returns>
		protected override HmiNetwork CreateNetwork( NetworkBuilderBase networkBuilder ) 
		{
			// This is the same dictionary that GetPipeIdToLengthList produced, and it is filled in
			// place, so the internal edges become visible to every later user of
			// PipeIdToLengthDictionary.
			IDictionary original = this.PipeIdToLengthDictionary; // we will be adding phantom pump links to this dictionary

			// break up network as needed
			HmiNetwork returnNetwork = networkBuilder.CreateNetworkForProfiling();


			// The cast assumes the builder came from GetNetworkBuilder and is a
			// StormNetworkBuilder; any other builder throws InvalidCastException here.
			IDictionary toAdd = ((StormNetworkBuilder)networkBuilder).InternalEdgeIdToLengthDictionary;

			// The network must be created first, because the internal edge lengths are only
			// available after CreateNetworkForProfiling has run.
			IDictionaryEnumerator en = toAdd.GetEnumerator();
			while ( en.MoveNext() )
			{
				// The indexer is used instead of Add, so an internal edge id that is already
				// present overwrites the stored length rather than throwing.
				original[ en.Key ] = en.Value;
			}
			
			return returnNetwork;
		}
		#endregion //Overridables



		#region Private
		/// <summary>
		/// Collects every element type with link shape except pumps, so pump lengths never come
		/// from the unified length field.
		/// </summary>
		private HmIDCollection GetLinkTypesThatCanBeProfiled( IDomainDataSet domainDataSet )
		{
			HmIDCollection linkTypes = new HmIDCollection();

			DomainElementTypeCollection elementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
			for( int i = 0; i < elementTypes.Count; i++ )
			{
				int typeId = elementTypes[i].Id;
				DomainElementShapeType typeShape = domainDataSet.DomainDataSetType().DomainElementType(typeId).DomainElementShapeType();
				if( typeShape == DomainElementShapeType.Polyline && typeId != (int)ModelingElementType.Pump )
				{
					linkTypes.Add( typeId );
				}
			}
			return linkTypes;
		}
		#endregion



	}//end class
}//end namespace
