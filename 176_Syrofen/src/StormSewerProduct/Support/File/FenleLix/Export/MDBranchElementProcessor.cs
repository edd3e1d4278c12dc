/*
 * Sorts element IDs by domain type into manhole, link and outfall maps, then removes from the
 * manholes any node that a lateral joins to the network. Headwalls are placed by a boundary type
 * read from a derived result field. The constructor registers that field with the data manager
 * before any filtering. Lateral removal runs only after the loop, because it checks nodes against
 * the full link map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Domain.StormSewer;
using Syrofen.NetworkBuilder;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Export
{
	public class MDBranchElementProcessor
	{
		/// <summary>
		/// Hashtables hold the element ID as both key and value. Add throws if the same ID is added
		/// twice.
		/// </summary>
		private IDictionary _Manholes = new Hashtable();
		private IDictionary _Links = new Hashtable();
		private IDictionary _Outfalls = new Hashtable();
		private IList<int> _LateralIDs;

		private MDDataLoaderFactory _Factory;

		public MDBranchElementProcessor( MDDataLoaderFactory factory)
		{
			_Factory = factory;
			InitalizeFields();
		}

		private void InitalizeFields()
		{
			_Factory.DataManager.AddResultFieldToDataMap("HeadwallBoundaryType", "HeadwallNodeDerivedResults", "GravityDerivedEngine",
				Domain.DomainElementType.Headwall, UnitConversionManager.UnitIndex.None);	
		}

		public void FilterToValidElements(HmIDCollection elementIDs)
		{
			foreach (int elementID in elementIDs)
				switch (_Factory.DataManager.GetDomainElementTypeForID(elementID))
				{
					case Syrofen.Domain.DomainElementType.ManholeElementManager:
					case Syrofen.Domain.DomainElementType.CatchBasinElementManager:
					case Syrofen.Domain.DomainElementType.Transition:
						_Manholes.Add(elementID, elementID);
						break;
					case Syrofen.Domain.DomainElementType.Headwall:
						ProcessHeadwall(elementID);
						break;
					case Syrofen.Domain.DomainElementType.ConduitElementManager:
						_Links.Add(elementID, elementID);
						break;
					case Syrofen.Domain.DomainElementType.LateralLinkElementManager:
						LateralIDs.Add(elementID);
						break;
					case Syrofen.Domain.DomainElementType.OutfallElementManager:
						_Outfalls.Add(elementID, elementID);
						break;
					// Junction chambers are left out of every set on purpose by this switch; other
					// types fall through and are ignored.
					case Syrofen.Domain.DomainElementType.JunctionChamberElementManager:
						break;
				}

			RemoveLaterallyConnectedNodes();
		}

		private void RemoveLaterallyConnectedNodes()
		{
			if (LateralIDs.Count > 0)
				foreach (int lateralID in LateralIDs)
					RemoveLaterallyConnectedNode(lateralID);
		}

		private void RemoveLaterallyConnectedNode(int latID)
		{
			int startNodeID;
			int stopNodeID;
			_Factory.Finder.GetBoundingLateralNodes(latID, out startNodeID, out stopNodeID);

			Syrofen.Domain.DomainElementType startNodeType = _Factory.DataManager.GetDomainElementTypeForID(startNodeID);
			// When one end of a lateral is a roof drain (a property connection here), the other end
			// is the node dropped from the manholes.
			if (_Factory.DataManager.GetDomainElementTypeForID(stopNodeID) == Domain.DomainElementType.PropertyConnectionElementManager)
			{
				RemoveNode(startNodeID);
			}
			else if (startNodeType == Domain.DomainElementType.PropertyConnectionElementManager)
			{
				RemoveNode(stopNodeID);
			}
			else
			{
				// When neither end is a property connection, the end that touches a collected
				// conduit is kept and the other end is removed.
				FindAndRemoveLaterallyConnectedNode(startNodeID, stopNodeID);
			}
		}

		private void RemoveNode(int nodeID)
		{
			// A node that is absent, or already removed, is skipped without error.
			if (Manholes.Contains(nodeID))
				Manholes.Remove(nodeID);
		}

		private void FindAndRemoveLaterallyConnectedNode(int startID, int stopID)
		{
			// Scans links in hashtable order and stops at the first conduit touching either end.
			// The start ID is tested first, so when one conduit touches both ends, the stop node
			// is removed. When no conduit touches either end, nothing is removed.
			foreach (int conduitID in _Links.Values)
			{
				FenleLixConduit conduit = _Factory.ConduitDataLoader.GetElement(conduitID);

				if (IsABoundingNodeForLink(conduit, startID))
				{
					RemoveNode(stopID);
					return;
				}
				else if (IsABoundingNodeForLink(conduit, stopID))
				{
					RemoveNode(startID);
					return;
				}
			}
		}

		private bool IsABoundingNodeForLink(FenleLixConduit conduit, int nodeID)
		{
			return conduit.StartNode.ID == nodeID
				|| conduit.StopNode.ID == nodeID;
		}

		private void ProcessHeadwall(int hwHeadID)
		{
			var boundaryType = GetHeadwallBoundaryType(hwHeadID);

			// Outlet and pond outlet headwalls count as manholes, inlet and pond inlet headwalls
			// as outfalls; any other type goes into neither map.
			switch (boundaryType)
			{
				case HeadwallNetworkConnectionType.Outlet:
				case HeadwallNetworkConnectionType.PondOutlet:
					Manholes.Add(hwHeadID, hwHeadID);
					break;
				case HeadwallNetworkConnectionType.Inlet:
				case HeadwallNetworkConnectionType.PondInlet:
					Outfalls.Add(hwHeadID, hwHeadID);
					break;
			}
		}

		private HeadwallNetworkConnectionType GetHeadwallBoundaryType( int hwID )
		{
			// The stored object is unboxed to int before the enum cast, so it must hold a boxed
			// int.
			return ( HeadwallNetworkConnectionType )(int)_Factory.DataManager.GetValue( Domain.DomainElementType.Headwall, "HeadwallBoundaryType", hwID );
		}

		public IDictionary Manholes { get { return _Manholes; } }
		public IDictionary Outfalls { get { return _Outfalls; } }
		public IDictionary Links { get { return _Links; } }
		private IList<int> LateralIDs
		{
			get
			{
				// Created on first use, so an ID set with no laterals still reads as an empty
				// list.
				if (_LateralIDs == null)
					_LateralIDs = new List<int>();

				return _LateralIDs;
			}
		}

	}
}
