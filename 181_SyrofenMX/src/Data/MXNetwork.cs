/*
 * Builds lists of node, link and lateral-link identifiers for one drainage network. Initialize
 * trims and stores the network name, then calls AddNodes and AddLinks in that order. Both methods
 * walk only the non-deleted legs of non-deleted branches. Nodes and links are stored as pit-number
 * and leg-number strings, and lateral connections as distinct integers. The three lists are
 * created on first access, and calling Initialize again appends to them rather than replacing
 * them.
 */
using System;

using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Bentley.Civil.MX.Interop.MXDrainage;

namespace Syrofen.MX.Data
{
	//***********************************************************************
	public class MXNetwork : MXNetworkElement
	{
		/// <summary>
		/// Pits of this type anywhere in the scheme are added as nodes even when no leg of this
		/// network reaches them.
		/// </summary>
		private const int JunctionPitType = 6;

		private string		m_OutletName;
		private int			m_Status;


		private ArrayList	m_Nodes;
		private ArrayList	m_Links;
		private ArrayList   m_LateralLinks;
		
		//***********************************************************************
		public MXNetwork()
		{}

		//***********************************************************************
		public bool Initialize( NetworkItem networkItem, SchemeItem MXSchemeData )
		{
			Name = networkItem.Name.Trim();	

			this.AddNodes( networkItem, MXSchemeData );

			this.AddLinks( networkItem );

			return true;
		}

		//***********************************************************************
		public override int DomainElementType(  )
		{
			return ( -2 );
		}


		//***********************************************************************
		public string OutletName
		{
			get { return m_OutletName; }
			set { m_OutletName = value; }
		}
		
		//***********************************************************************
		public int Status
		{
			get { return m_Status; }
			set { m_Status = value; }
		}


		public bool AddNodes( NetworkItem networkItem, SchemeItem MXSchemeData )
		{
			PitItem legUSPit;
			PitItem legDSPit;
			int intValue;

			foreach(BranchItem branch in networkItem.Branches  )
			{
				if((branch != null) && (branch.Deleted == 0))
				{				
					foreach(LegItem leg in branch.Legs)
					{
						if((leg != null) && (leg.Deleted == 0))
						{
							legUSPit = leg.USPit;
							legDSPit = leg.DSPit;

							// Every leg adds its upstream pit, and Nodes is not checked for
							// existing entries. A pit that starts two legs is therefore added
							// twice.
							Nodes.Add( legUSPit.PitNum.ToString() ); 
							// A downstream pit is added only when no leg leaves it. Pits that do
							// have outgoing legs are added as the upstream pit of those legs
							// instead.
							if (legDSPit.LegOutCount == 0)
							{
								Nodes.Add( legDSPit.PitNum.ToString() );
							}

							// OutletName is overwritten for every leg, so it ends as the
							// downstream pit of the last leg visited. For example, if the last leg
							// runs from pit 12 to pit 15, OutletName becomes "15".
							intValue = legDSPit.PitNum;
							this.OutletName = intValue.ToString(); 
						}
					}
				}
			}

			//orphan nodes
			foreach(PitItem loopPit in MXSchemeData.Pits  )
			{
				// These pits are taken from the whole scheme, not just this network. A pit already
				// added from a leg can appear in Nodes a second time.
				if((loopPit != null) && (loopPit.Deleted == 0) && (loopPit.PitType == JunctionPitType))
				{
					Nodes.Add( loopPit.PitNum.ToString() );
				}
			}
			return true;
		}

		//***********************************************************************
		public bool AddLinks( NetworkItem networkItem )
		{
			foreach(BranchItem branch in networkItem.Branches  )
			{
				if((branch != null) && (branch.Deleted == 0))
				{				
					foreach(LegItem leg in branch.Legs)
					{
						if((leg != null) && (leg.Deleted == 0))
						{
							// Link identifiers are added for every leg. Unlike LateralLinks, this
							// list is not checked for duplicates.
							Links.Add( leg.LegNum.ToString() );

							if ((leg.IntConnect != null) && (leg.IntConnect.Length != 0))
							{
								int[] intArray = leg.IntConnect;
								foreach(int entry in intArray)
								{
									// ArrayList.Contains compares boxed ints by value, so repeats
									// are skipped. For example, legs with IntConnect {4,7} and
									// {7,9} leave LateralLinks as 4, 7, 9.
									if (!LateralLinks.Contains( entry ))
									{
										LateralLinks.Add( entry );
									}
								}
							}
						}
					}
				}
			}
			return true;
		}

		//***********************************************************************
		public ArrayList Nodes
		{
			get 
			{ 
				if ( m_Nodes == null )
				{
					m_Nodes = new ArrayList();
				}
				return m_Nodes; 
			}
		}

		//***********************************************************************
		public ArrayList Links
		{
			get 
			{ 
				if ( m_Links == null )
				{
					m_Links = new ArrayList();
				}
				return m_Links; 
			}
		}


		//***********************************************************************
		public ArrayList LateralLinks
		{
			get 
			{ 
				if ( m_LateralLinks == null )
				{
					m_LateralLinks = new ArrayList();
				}
				return m_LateralLinks; 
			}
		}
	}
}
