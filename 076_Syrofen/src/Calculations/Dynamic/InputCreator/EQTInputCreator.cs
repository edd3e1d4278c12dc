/*
 * Writes the "EQT Data" block of the dynamic engine input file. It writes one row per composite
 * pond outlet structure and one or two rows per qualifying culvert; each row holds branch and
 * section numbers plus the quoted name of an EQT table file. GetNumberOfEQTs must run before
 * CreateInput: it stores the table count in numberOfEQTs and fills culvertLinks, and InputEQTData
 * writes nothing while that count is zero. Culvert rows are written only after every listed
 * culvert has gone through the culvert calculator. Table file names are built from the engine
 * input file name and an element id.
 */
using System;
using System.IO;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;


namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class EQTInputCreator: InputCreatorBase
	{
		// Fields
		private int numberOfEQTs						= 0;
		/// <summary>
		/// Cached conduit field for the overtopping weir flag; it stays null until
		/// HasOvertoppingWeirField first reads it.
		/// </summary>
		private Syrofen.Support.Support.IField hasOvertoppingWeirField;
		/// <summary>
		/// Conduit ids of the culverts that get their own EQT rows, in the order they are written.
		/// GetNumberOfEQTs appends to this list without clearing it.
		/// </summary>
		private ArrayList culvertLinks					= new ArrayList();
		private object m_ownerWindow;
		/// <summary>
		/// Engine input file name minus its last four characters; computed once, on first use of
		/// EQTFileNameWithoutId.
		/// </summary>
		private string eqtFileNameWithoutId				= null;
		

		/// <summary>
		/// The EQTInput constructor.
		/// </summary>
		public EQTInputCreator( FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, 
			SupportElementElementInput supportInput, int scenarioId, System.IO.StreamWriter sw, IHFLDNetworkParser networkParser, 
			object ownerWindow, Syrofen.LicensingFacade.License license ) :
			base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license )
		{
			m_ownerWindow = ownerWindow;
		}

		/// <summary>
		/// Overriden to create input for QTable section of Dynamic input file.
		/// </summary>
		public override void CreateInput()
		{
			InputEQTData();
		}

		/// <summary>
		/// This method input EQT Data.
		/// </summary>
		private void InputEQTData()
		{
			int numberOfLoops				= NetworkParser.NumberOfLoops;

			// numberOfEQTs is set only by GetNumberOfEQTs, so the whole block is skipped unless
			// that method ran first and found at least one table.
			if ( numberOfEQTs > 0 )
			{
				// Boolean variable to determine whether the "EQT Data" or just a blank line has to be 
				// written in the dynamic input file. If this is the first time "EQT Data" has to be written
				// in the dyinput file then "EQT Data" has to be written, otherwise a blank line has to 
				// be written.
				bool firstTimeData					= true;

				IDictionaryEnumerator outletStructureEnumerator = this.InputData.ConduitChannelIdCompositeOutletStructureIdTable.GetEnumerator();

				while ( outletStructureEnumerator.MoveNext() )
				{
					// The header is written once, before the first row. Every later row gets a
					// blank line in front of it. The flag is shared with the culvert loop below,
					// so both groups form one block.
					if ( firstTimeData )
					{
						SW.WriteLine( "EQT Data" );
						firstTimeData				= false;	
					}
					else
					{
						SW.WriteLine();
					}
					// Keys of this table are conduit or channel ids and values are composite
					// outlet structure ids.
					int conduitId					= (int)outletStructureEnumerator.Key;
					int linkBranchNumber			= NetworkParser.GetBranchNumberOfPipe( conduitId );

					int outletStructureId			= (int)outletStructureEnumerator.Value;
					int outletStructureTypeId		= NetworkInput.DomainDataSet.DomainElementTypeID( outletStructureId );
					int upstreamPondId				= (int)NetworkInput.DomainDataSet.DomainElementManager( outletStructureTypeId ).DomainElementField( "Physical_UpstreamPondID", "Physical" ).GetValue( outletStructureId );

					// The row starts at the branch of the pond upstream of the outlet structure,
					// not at the link's own branch.
					int startBranchNumber			= NetworkParser.GetBranchNumberOfNode( upstreamPondId );
					// The row starts at the pond node's upstream section.
					int startSectionNumber			= NetworkParser.GetNodeUpStreamSectionNumber( upstreamPondId );

					int linkPositionCode;

					// Below If statement determines which type of link the EQT hangs from. 
					// Here topology and branch number relationships are used to determine
					// whether the link is a conduit or a structure.
					if ( this.InputData.GetDomainElementType( conduitId ) == DomainElementType.ConduitElementManager )
					{
						// A link whose conduit counts as a culvert gets position code 2. Any other
						// conduit, or any non-conduit link, gets 1.
						if ( CheckIfConduitIsCulvert( conduitId ) )
						{
							linkPositionCode		= 2;
						}
						else
						{
							linkPositionCode		= 1;
						}
					}
					else
					{
						linkPositionCode			= 1;
					}

					// The name passed to GetEQTData is the same one written at the end of the row,
					// so the row points at the table requested for this structure.
					string eqtFileName				= GetEqtFileName( outletStructureId );

					ReferenceField pondCompositeOutletStructureIDField = new ReferenceField( NetworkInput.DomainDataSet.FieldManager.DomainElementField( "PondCompositeOutletType_CompositeOutletStrucuteID", "Physical", "PondOutletStructure") as IEditField );

					int pondOutletStructureID		= (int)pondCompositeOutletStructureIDField.GetValue( outletStructureId );

					this.FileCreator.DrainageMasterCalculator.CompositeStructureCalculator.EQTOutputReader.GetEQTData( pondOutletStructureID, eqtFileName, OwnerWindow );

					// Each value is right-aligned in seven characters after a space; for example
					// 3, 12, 4, 1 give "       3      12       4       1". Six spaces and the
					// quoted file name follow.
					SW.Write(" {0, 7:G}", startBranchNumber);
					SW.Write(" {0, 7:G}", startSectionNumber);
					SW.Write(" {0, 7:G}", linkBranchNumber);
					SW.Write(" {0, 7:G}", linkPositionCode);

					SW.WriteLine( "      \"" + eqtFileName + "\"" );
					
				}

				Hashtable conduitIdStartNodeTable =  new System.Collections.Hashtable(culvertLinks.Count);
				Hashtable conduitIdStopNodeTable =  new System.Collections.Hashtable(culvertLinks.Count);

				bool EqtForConduitFailed = false;

				// Start and stop nodes are computed from the branch topology and kept per culvert,
				// so the writing loop below can look up the start node. index+1 gives each culvert
				// a 1-based sequence number in the calculator.
				for ( int index						= 0; index<culvertLinks.Count; index++ )
				{
					int linkId						= (int)culvertLinks[index];
                    int conduitStartNodeId;
                    int conduitStopNodeId;

                    GetCulvertStartNodeID(linkId, out conduitStartNodeId, out conduitStopNodeId);

					ConduitElement conduit			= (ConduitElement)NetworkInput.DomainDataSet.ConduitElementManager.Element( (int)culvertLinks[index] );

					bool sucess							= false;
					
					try
					{
						sucess							= this.FileCreator.DrainageMasterCalculator.CulvertCalculator.Calculate( null,
							this.FileCreator.UserNotifications, conduit, conduitStartNodeId, conduitStopNodeId, index+1);
					}
					catch ( EngineWarningsException )
					{
						// A calculation that ends only in engine warnings is counted as a success.
						sucess							= true;
					}
					conduitIdStartNodeTable.Add(linkId, conduitStartNodeId);
					conduitIdStopNodeTable.Add(linkId, conduitStopNodeId);
					if ( !sucess )
					{
						EqtForConduitFailed				= true;
					}
				}

				// All culverts are calculated before this check, and any failure aborts the input.
				// Pond outlet rows are already on the stream by this point, but no culvert row has
				// been written yet.
				if ( EqtForConduitFailed )
				{
					throw new ValidationException( "CulvertCalcFailed" );
				}

				for ( int index						= 0; index<culvertLinks.Count; index++ )
				{
					if ( firstTimeData )
					{
						SW.WriteLine( "EQT Data" );
						firstTimeData				= false;	
					}
					else
					{
						SW.WriteLine();
					}
					int linkId						= (int)culvertLinks[index];
					string eqtFileName				= GetEqtFileName( linkId );

					this.FileCreator.DrainageMasterCalculator.CulvertCalculator.EQTOutputReader.GetEQTData( 
						linkId, eqtFileName, OwnerWindow );

					int startNodeId					= (int)conduitIdStartNodeTable[linkId];
					int startNodeBranchNumber		= NetworkParser.GetBranchNumberOfNode( startNodeId );

					int culvertBranchNumber			= NetworkParser.GetBranchNumberOfPipe( linkId );

					int startNodeStartSectionNumber;
					int culvertStartSectionNumber;

					// When the start node lies on the culvert's own branch, the node row uses the
					// link's upstream section and the culvert takes the next one. For example,
					// upstream section 7 gives 7 and 8.
					if ( startNodeBranchNumber == culvertBranchNumber )
					{
						startNodeStartSectionNumber	= NetworkParser.GetLinkUpStreamSectionNumber( linkId );
						culvertStartSectionNumber	= startNodeStartSectionNumber + 1;
					}
					else
					{
						// Pond and reservoir start nodes use their upstream section as it is,
						// while other nodes use the section after it. The culvert row always
						// starts one section past the link's upstream section.
						if ( InputData.GetDomainElementType( startNodeId ) == DomainElementType.PondElementManager ||
							InputData.GetDomainElementType( startNodeId ) == DomainElementType.IdahoReservoirElementManager )
						{
							startNodeStartSectionNumber	= NetworkParser.GetNodeUpStreamSectionNumber( startNodeId );
						}
						else
						{
							startNodeStartSectionNumber	= NetworkParser.GetNodeUpStreamSectionNumber( startNodeId ) + 1;
						}
						culvertStartSectionNumber	= NetworkParser.GetLinkUpStreamSectionNumber( linkId ) + 1;
					}

					SW.Write(" {0, 7:G}", startNodeBranchNumber);
					SW.Write(" {0, 7:G}", startNodeStartSectionNumber);
					SW.Write(" {0, 7:G}", culvertBranchNumber);
					SW.Write(" {0, 7:G}", culvertStartSectionNumber);
					SW.WriteLine("      \"" + eqtFileName + "\"");

					// Handle overtopping weir
					if ( (bool) HasOvertoppingWeirField.GetValue( linkId ) )
					{							
						string overToppingEQTFileName = GetEqtFileName( -linkId );

						this.FileCreator.DrainageMasterCalculator.CulvertCalculator.EQTOutputReader.GetEQTData( -linkId, overToppingEQTFileName, OwnerWindow );

						SW.Write(" {0, 7:G}", startNodeBranchNumber);
						SW.Write(" {0, 7:G}", startNodeStartSectionNumber);
						SW.Write(" {0, 7:G}", culvertBranchNumber);
						SW.Write(" {0, 7:G}", culvertStartSectionNumber);
						SW.WriteLine("      \"" + overToppingEQTFileName + "\"");	
					}
				}
			}
		}

		private string GetEqtFileName( int elementId )
		{
			// For an engine input file "run.inp", element 12 gives "run.eqt_12.eqt".
			return (EQTFileNameWithoutId + ".eqt_" + elementId + ".eqt");
		}

		/// <summary>
		/// Owner window for use with GisConnection.
		/// </summary>
		private object OwnerWindow
		{
			get { return m_ownerWindow; }
		}

		private string EQTFileNameWithoutId
		{
			get
			{
				if ( eqtFileNameWithoutId == null )
				{
					eqtFileNameWithoutId	= FileCreator.EngineInputFileName;
					// The last four characters are dropped, which strips a three-letter extension
					// and its dot. A name shorter than four characters makes Remove throw.
					eqtFileNameWithoutId	= eqtFileNameWithoutId.Remove( eqtFileNameWithoutId.Length - 4, 4 );
				}

				return eqtFileNameWithoutId;
			}
		}

		/// <summary>
		/// This method gets the Start and Stop node of the Culvert.
		/// </summary>
		private void GetCulvertStartNodeID( int conduitId, out int startNodeId, out int stopNodeId )
		{
			int conduitBranchNumber						= NetworkParser.GetBranchNumberOfPipe( conduitId );
			IHBranch branch;

			// Branch numbers are 1-based, and numbers above NumberOfBranches refer to loops. With
			// 10 branches, number 4 is branch index 3 and number 12 is loop index 1.
			if( conduitBranchNumber <= NetworkParser.NumberOfBranches )
			{
				int networkIndexForConduit				= conduitBranchNumber - 1;
				branch									= NetworkParser.GetBranch( networkIndexForConduit );
			}
			else
			{
				int networkIndexForConduit				= conduitBranchNumber - NetworkParser.NumberOfBranches - 1;
				branch									= NetworkParser.GetLoop( networkIndexForConduit );
			}

			int numberOfConduits						= branch.NumberOfEdges;

			int conduitMemberNumber						= 0;
			// If the conduit is not found on the branch, the member number stays 0 and the
			// branch's first edge is used.
			for ( int i=0; i<numberOfConduits; i++ )
			{
				int currentConduitID					= branch.GetEdgeID(i);
				if ( currentConduitID == conduitId )
				{
					conduitMemberNumber					= i;
					break;
				}
			}

			// Edge i of a branch runs from node i to node i + 1.
			startNodeId									= branch.GetNodeID(conduitMemberNumber);
			stopNodeId									= branch.GetNodeID(conduitMemberNumber + 1);
		}

		/// <summary>
		/// This method checks to see if the conduit is a culvert.
		/// </summary>
		private bool CheckIfConduitIsCulvert( int conduitId )
		{
			switch ( NetworkInput.ConduitElementInput().ConduitType( conduitId ) )
			{
				// A catalog conduit is a culvert only when its culvert flag is set and its catalog
				// shape is circular, box, arch or elliptical.
				case ConduitTypeEnum.CatalogConduit:
					if ( NetworkInput.ConduitElementInput().isCulvert( conduitId ) )
					{
						Int64 catalogPipeTypeId				= NetworkInput.ConduitElementInput().CatalogPipeType_CatalogPipeID( conduitId );
						CatalogConduitElement catalogPipe	= ( CatalogConduitElement )NetworkInput.DomainDataSet.CatalogConduitElementManager.Element( ( int )catalogPipeTypeId );

						return (catalogPipe.CatalogConduitShape == CatalogConduitShapeEnum.CircularPipe
							|| catalogPipe.CatalogConduitShape == CatalogConduitShapeEnum.BoxCulvert
							|| catalogPipe.CatalogConduitShape == CatalogConduitShapeEnum.Arch
							|| catalogPipe.CatalogConduitShape == CatalogConduitShapeEnum.Elliptical );
					}
					else
					{
						return false;
					}
				case ConduitTypeEnum.UserDefined:
					return CheckIfUserDefinedConduitIsCulvert( conduitId );

			}
			// Conduit types other than catalog and user-defined are never treated as culverts.
			return false;
		}

		private bool CheckIfUserDefinedConduitIsCulvert( int conduitId )
		{
			ConduitShapeEnum conduitShape	= NetworkInput.ConduitElementInput().ConduitShape( conduitId );

			switch ( conduitShape )
			{
				// For user-defined conduits only these five shapes can count as culverts, and only
				// when the culvert flag is also set.
				case ConduitShapeEnum.Arch:
				case ConduitShapeEnum.BasketHandleConduitType:
				case ConduitShapeEnum.BoxCulvert:
				case ConduitShapeEnum.Elliptical:
				case ConduitShapeEnum.Embedded:
					return NetworkInput.ConduitElementInput().isCulvert( conduitId );
			}
			return false;
		}
		
		public int GetNumberOfEQTs()
		{
			// Only active pond outlet structures with composite outlet data count, minus those
			// listed in OutletStrIdsWithNoActiveLinks.
			int eqtsForPondOutletStructures					= 0;
			Syrofen.Support.Support.HmIDCollection ids	= NetworkInput.DomainDataSet.PondOutletStructureElementManager.ElementIDs();
			for ( int index = 0; index < ids.Count; index++)
			{
				if ( !NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive( ids[index] ) )
				{
					continue;
				}
                PondOutletDataTypeEnum pondOutletDataType   = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(ids[index]);
                
                if(pondOutletDataType == PondOutletDataTypeEnum.PondCompositeOutletType)
                {
                    if (!FileCreator.OutletStrIdsWithNoActiveLinks.Contains(ids[index]))
                    {
                        eqtsForPondOutletStructures++;
                    }
                } 
			}
			
			int eqtsForCulverts									= 0;
			Syrofen.Support.Support.HmIDCollection linkIds	= NetworkInput.DomainDataSet.ConduitElementManager.ElementIDs();

			for ( int index=0; index<linkIds.Count; index++ )
			{
				if( !NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive( linkIds[index] ) )
				{
					continue;
				}


				bool isCulvert				= CheckIfConduitIsCulvert( linkIds[index] );
				if ( isCulvert )
				{
					ConduitElement conduit		= (ConduitElement)NetworkInput.DomainDataSet.ConduitElementManager.Element( linkIds[index] );

					long startNodeID			= conduit.HMITopologyStartNodeID;

					// Do not create an EQT for Culvert Hanging below pond node
					// because the Pond Outlet Structure table is going to have the
					// required EQT table for the entire composite outlet structure
					if( InputData.GetDomainElementType( (int)startNodeID ) == DomainElementType.PondElementManager &&
						 NetworkInput.PondOutletStructureElementInput().PondOutletDataType( (int)startNodeID ) == PondOutletDataTypeEnum.PondCompositeOutletType )
					{
						continue;
					}

					culvertLinks.Add( linkIds[index] );
					// Each culvert with an overtopping weir needs one extra table, which is
					// counted here.
					if ( (bool) HasOvertoppingWeirField.GetValue( linkIds[index] ) )
						eqtsForCulverts ++;
				}
			}

			// For example, 2 pond outlet structures, 3 culverts and 1 overtopping weir give 6
			// tables.
			numberOfEQTs		= eqtsForPondOutletStructures + culvertLinks.Count + eqtsForCulverts;
			return numberOfEQTs;
		}		

		private Syrofen.Support.Support.IField HasOvertoppingWeirField
		{
			get
			{
				if ( hasOvertoppingWeirField == null )
				{
					// The field is looked up once through the conduit element manager and reused
					// for every later flag read.
					IDomainElementManager elemMgr	= NetworkInput.DomainDataSet.DomainElementManager( (int) DomainElementType.ConduitElementManager );
					hasOvertoppingWeirField = elemMgr.DomainElementField( "Physical_HasOvertoppingWeir", "Physical" );
				}

				return hasOvertoppingWeirField;
			}
		}
		#region IDisposable Members

		public override void	Dispose()
		{
			base.Dispose();
			// Only the list is released here. Cached fields and the computed count are kept.
			culvertLinks				= null;
		}

		#endregion
	}
}
