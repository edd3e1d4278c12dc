/*
 * Turns each profile element held by the importer project into a profile in the project. For each
 * one it adds a selection set through the profile manager, fills it with an ordered list of node
 * and pipe ids built link by link, and sets its label. NodeId maps node names to element ids for
 * that list.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Zalveria.MicroStation.Telremex.Data;


namespace Zalveria.MicroStation.Telremex.Import
{
    /// <summary>
    /// This class takes DrainageProfileElements from a DrainageImporterProject and creates the appropriate
    /// profiles in the project.
    /// Recommended usage: call CreateAllProfiles().
    /// </summary>
     public class DrainageProfileImporter : DrainageElementProcessor
		{
      /// <summary>
      /// Returns the node's HMId, or -1 when the name is null or no node has that name.
      /// </summary>
      public int NodeId( string pNodeName )
      {
        if (pNodeName != null)
        {
          DrainageNetworkNode pNode = ( ProjectData as DrainageImporterProject ).Node( pNodeName );
          if( pNode != null)
          {
            return pNode.HMId;
          }
        }
        return -1;
      }

      public DrainageProfileImporter( DrainageImporterProject pProj ) : base( pProj )
			{
			}


	      /// <summary>
	      /// Creates all the SyrofenMethods Profiles.
	      /// </summary>
	      /// <returns></returns>
	      public bool CreateAllProfiles()
	      {

	        bool bTrue = true;
	        DrainageProfileElement pProfile;
	        int         iHmId;
	        int iIndex;

	        IDictionaryEnumerator enumerator = this.ProjectData.ProfileMap.GetEnumerator() ;
	        if( enumerator == null )
		        return false;

	        Syrofen.Support.Support.HmIDCollection pCollection;
	        Syrofen.Domain.ISelectionSet pSelectionSet;
	        Syrofen.Domain.IModelingElement pElement;

          // The profile manager is used through its selection set interface so that new profiles
          // can be added and looked up by id.
          Syrofen.Domain.ISelectionSetManager pSelectionSetManager = this.ProjectData.DomainDataSet.ProfileManager as Syrofen.Domain.ISelectionSetManager;

	        if ( enumerator.MoveNext() == bTrue )
	        {
		        do
		        {
			        // Map entries that are not DrainageProfileElement are skipped without creating
			        // anything.
			        pProfile = enumerator.Value as DrainageProfileElement;
			        if (pProfile != null)
			        {
				        //Create the elements
				        iHmId = ((IListManager) pSelectionSetManager).Add();
                        // The id comes from IListManager.Add. When no element is found for it, the
                        // new profile gets no ids and no label.
                        pElement = pSelectionSetManager.Element( iHmId );
				        if( pElement != null )
				        {
					        pSelectionSet = pElement as ISelectionSet;
					        pCollection = new Syrofen.Support.Support.HmIDCollection();
					        for( int i = 0; i < pProfile.Links.Count; ++i )
					        {
						        BuildProfileFromLinkIndex( pProfile, pCollection, i  );
					        }

					        IField pIdsField = pSelectionSet.SelectionSetField( "SelectionSetElementIDs" );
					        // The ordered id list is stored in the SelectionSetElementIDs field
					        // and the profile name in Label.
					        SetValue( pIdsField, iHmId, pCollection );

					        IField pLabelField = pSelectionSet.SelectionSetField( "Label" );
					        SetValue( pLabelField, iHmId, pProfile.Name );
				        }//element != null
			        }//profile != null
		        }
		        while ( enumerator.MoveNext() == bTrue );

	        }
	        // Returns true whenever the enumerator exists, even if some profiles were skipped.
	        return true;
	      }

		  /// <summary>
		  /// Adds the link at the given index, with its end nodes, to the collection of profile element ids.
		  /// </summary>
		  /// <param name="pProfile"></param>
		  /// <param name="pCollection"></param>
		  /// <param name="index"></param>
		  /// <returns></returns>
	      protected bool BuildProfileFromLinkIndex( DrainageProfileElement pProfile, Syrofen.Support.Support.HmIDCollection pCollection, int index )
	      {
		      // An index past the last link adds nothing and returns false.
		      if( index >= pProfile.Links.Count )
			      return false;

		      DrainageNetworkPipe pLink;
		      string strLinkName = ( pProfile.Links[index] as string );

		      if( strLinkName != null )
		      {
			      pLink      = (this.ProjectData as DrainageImporterProject ).Pipe( strLinkName );

			      // Only the first link adds its downstream node; every link then adds its own id
			      // and its upstream node. For links P1 (N1 down, N2 up) and P2 (N2 down, N3 up),
			      // the list becomes N1, P1, N2, then N1, P1, N2, P2, N3.
			      if( pCollection.Count == 0 )
			      {
				      int iNodeHmId = NodeId( pLink.DownstreamName() );
				      pCollection.Add( iNodeHmId );
			      }
			      pCollection.Add( pLink.HMId );
			      int iTwoHmId = NodeId( pLink.UpstreamName() );
			      pCollection.Add( iTwoHmId );
			      return true;
		      }
		      return false;
	      }

	      /// <summary>
	      /// Marks the processed elements as profile references.
	      /// </summary>
	      protected override int DomainElementRefType()
	      {
		      return( (int) ReferenceType.rtProfile );
	      }

	      protected override void InitializeFields( bool useUdx )
	      {
		      base.InitializeFields(useUdx);
	      }


      }// end class DrainageProfileImporter
}
