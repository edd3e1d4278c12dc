/*
 * Builds the culvert description shared by conduit culverts from one conduit link of the topology.
 * ReadDataImpl either reuses structure data already on the topology, or reads the conduit's
 * barrels, inverts, length and Manning's n and sets fixed solver defaults. It then fills the inlet
 * coefficients from a table row, chosen through the upstream headwall or the conduit itself. Every
 * culvert then gets an outlet ID built from the link ID and the downstream ID TW, and is validated
 * unless the call asks for validating mode. Topology is set once in the constructor and read by
 * every later step.
 */
using System;
using Syrofen.Calculations.HandH;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
	public abstract class ConduitCulvertDataLoaderBase : CulvertStructureDataLoaderBase
	{
		public ConduitCulvertDataLoaderBase(int ownerId, int id, int tag, IDataLoaderFactory dataReader,
											IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
											ICompositeOutletStructure cos, IOutletStructureTopologyData topology,
                                            IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache)
		{
			// Topology is assigned before the null check, and a null topology throws
			// InvalidOperationException, because every later read uses its link and node IDs.
			Topology = topology;

			if (Topology == null)
				throw new System.InvalidOperationException();
		}

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			// A single bool argument sets validating mode; when it is true, the ID and range
			// checks below are skipped. Any other argument shape leaves the mode as it was.
			if ((args != null) && (args.Length == 1) && (args[0] is bool))
				IsValidating = (bool)args[0];

			CulvertStructureBase culvert = null;

			if (CulvertAlreadyLoaded())
				culvert = Topology.OutletStructureData as CulvertStructureBase;
			else
				culvert = LocallyReadCulvertData();

            // IDs are set for both reused and freshly read culverts, so a reused structure also
            // ends up with the CV_ and TW IDs.
            SetStructureIDs(null, culvert); // param2 unnecessary
			
			if (!IsValidating)
			{
				ValidateOutletStructureIDs(culvert, null); // param2 unnecessary
                ValidateStructure(culvert);
			}

			return culvert;
		}
		
		/// <summary>
		/// True once the topology carries outlet-structure data; the loaders then skip reading and
		/// reuse that object.
		/// </summary>
		protected bool CulvertAlreadyLoaded()
		{
			return (Topology.OutletStructureData != null);
		}

        /// <summary>
        /// Fills the existing OutletStructure object from the conduit record rather than creating a
        /// new one.
        /// </summary>
        private CulvertStructureBase LocallyReadCulvertData()
        {
            CulvertStructureBase culvert = OutletStructure as CulvertStructureBase;

            // Direction, transition, backwater sections (off, with a count of 11) and
            // inlet-control-only are fixed values, not read from the conduit.
            culvert.Direction = OutletDirectionType.FP1;

            culvert.SpecifyTransition = false;
            culvert.SpecifyNumberBackwaterSections = false;
            culvert.NumberOfCrossSections = 11;
            culvert.InletControlOnly = false;
            
            culvert.NumberOfBarrels = (int)GetDomainElementValue("Conduit", "Physical", "Physical_NumberOfBarrels", Topology.LinkId);
            culvert.UpstreamInvert = GetUpstreamInvert();
            culvert.DownstreamInvert = GetDownstreamInvert();

            bool physical_is_user_defined_length = false;
            double geometry_scaled_length = 0.0;
            double user_defined_length = 0.0;

            // Both lengths are read, and the flag picks one. With the flag set, a user length of
            // 120 ft is used over a scaled geometry length of 118.4 ft; with it clear, 118.4 ft is
            // used.
            physical_is_user_defined_length = (bool)GetDomainElementValue("Conduit", "Physical", "Physical_IsUserDefinedLength", Topology.LinkId);

            geometry_scaled_length = GetDomainElementDoubleValue("Conduit", "HmiDataSetGeometry", "HMIGeometryScaledLength", Topology.LinkId, UnitIndex.Feet);
            user_defined_length = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_UserDefinedLength", Topology.LinkId, UnitIndex.Feet);

            if (physical_is_user_defined_length)
                culvert.Length = user_defined_length;
            else
                culvert.Length = geometry_scaled_length;

            culvert.ManningsN = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_ManningsN", Topology.LinkId, UnitIndex.UnitlessUnit);

            // Ke, Kr, K, M, C and Y stay unchanged here when the conduit references no coefficient
            // row.
            GetCulvertCoefficients(culvert);

            // The tolerance and E1, E2 are fixed rather than read from the record. The 0.001
            // tolerance passes the non-negative tolerance check in the circular loader.
            culvert.ConvergenceTolerance = 0.001;

            culvert.E1 = 0.0;
            culvert.E2 = 0.0;

            return culvert;
        }
        
		/// <summary>
		/// The collection manager argument is ignored, and the IDs come from the link alone: link
		/// 57 gives OutletID CV_57 and DownstreamOutletID TW.
		/// </summary>
		protected override void SetStructureIDs(ICollectionFieldListManager cflm, IOutletStructure outletStructure)
		{
			((OutletStructureBase)outletStructure).OutletID = "CV_" + Topology.LinkId.ToString();
			((OutletStructureBase)outletStructure).DownstreamOutletID = "TW";
		}

		/// <summary>
		/// Left empty so that no downstream ID check runs for conduit culverts.
		/// </summary>
		protected override void ValidateDownstreamOutletID(IOutletStructure outletStructure, ICollectionFieldListManager cflm)
		{
			//Conduit DSOut is always TW
		}

		/// <summary>
		/// Chooses the inlet-coefficient row. A NodeData definition type uses the conduit's own
		/// CulvertHeadwallID. Otherwise, with a headwall start node, a Conduit definition type
		/// reads the headwall's Physical_InletDescription. A start node of any other type raises an
		/// error. Only a connection fitting whose conduit start node is a headwall switches to that
		/// headwall's inlet description.
		/// </summary>
		private void GetCulvertCoefficients(CulvertStructureBase culvert)
		{
			bool uhdIsConduit = (int)GetDomainElementValue("Conduit",                
                "Physical", "UpstreamHeadwallDefinitionType", Topology.LinkId) == (int)UpstreamHeadwallDefinitionType.Conduit;

			// This default is replaced only by the fitting fallback below.
			int headWallID = Topology.StartNodeID;//Entered headwall information will be preferred over conduit headwall.
			
			DomainElementType upstreamID = (DomainElementType)EngineInput.GetDomainElementTypeID(Topology.StartNodeID);
			bool uhdIsNode = (int)GetDomainElementValue("Conduit",                
                "Physical", "UpstreamHeadwallDefinitionType", Topology.LinkId) == (int)UpstreamHeadwallDefinitionType.NodeData;

			// NodeData takes precedence over every node-type check, so no error is raised for a
			// non-headwall start node in that case.
			if (uhdIsNode)
				uhdIsConduit = false;
			else if (upstreamID != DomainElementType.Headwall)
			{
				// The start node is not a headwall; this error is raised even when the fitting
				// fallback below finds a catch basin.
				AddUserNotification(3, NotificationLevel.Error, "UpstreamHeadwallDefinitionTypeInvalidNodeType", "PreCalculationSource", Topology.LinkId, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[0]);
				uhdIsConduit = false;
				//upstream node is not a catch basin, probably an OF.  This is not allowed unless..
				if (upstreamID == DomainElementType.StormSewerConnectionFitting) //Is StartNodeID a junction flow?
				{
					//If so, then the upstream node of the conduit is a catch basin
					//And we can use it's headwall info.
					int catch_basin_id = GetDomainElementReferencedID("Conduit", 
                        "HMIDataSetTopology", "HMITopologyStartNodeID",
						Topology.LinkId);
					// The fallback is only used when the conduit's start node is a headwall;
					// otherwise the conduit's own record is used.
					if (DomainDataSet.DomainElementTypeID(catch_basin_id) == (int)DomainElementType.Headwall) 
					{
						headWallID = catch_basin_id; //Use the upstream catch basin headwall
						uhdIsConduit = true;
					}
				}
			}

			// -1 stands for no row; one of the two reads below always replaces it.
			int culvertCoeffsID = -1;

			if (uhdIsConduit)
				culvertCoeffsID = GetDomainElementReferencedID("Headwall", "Physical", "Physical_InletDescription", headWallID);
			else
                culvertCoeffsID = GetDomainElementReferencedID("Conduit", "Physical", "CulvertHeadwallID", Topology.LinkId);

			// Only a positive ID applies coefficients; with 0 or less, the culvert keeps the
			// coefficient values it already had.
			if (culvertCoeffsID > 0) 
				ApplyCulvertCoefficientDataToCulvert(culvert, culvertCoeffsID);
		}

		/// <summary>
		/// Copies the unitless inlet coefficients and the slope correction from one
		/// CulvertInletCoefficients row into the culvert. A stored equation form of 1 becomes 2 on
		/// the culvert.
		/// </summary>
		private void ApplyCulvertCoefficientDataToCulvert(CulvertStructureBase culvert, int inletCoeffID)
		{
			culvert.Ke = GetSupportElementDoubleValue("CulvertInletCoefficients", "CulvertInletCoefficients_CulvertKe", inletCoeffID, UnitIndex.UnitlessUnit);
			culvert.Kr = GetSupportElementDoubleValue("CulvertInletCoefficients", "CulvertInletCoefficients_CulvertKr", inletCoeffID, UnitIndex.UnitlessUnit);
			culvert.K = GetSupportElementDoubleValue("CulvertInletCoefficients", "CulvertInletCoefficients_CulvertK", inletCoeffID, UnitIndex.UnitlessUnit);
			culvert.M = GetSupportElementDoubleValue("CulvertInletCoefficients", "CulvertInletCoefficients_CulvertM", inletCoeffID, UnitIndex.UnitlessUnit);
			culvert.C = GetSupportElementDoubleValue("CulvertInletCoefficients", "CulvertInletCoefficients_CulvertC", inletCoeffID, UnitIndex.UnitlessUnit);
			culvert.Y = GetSupportElementDoubleValue("CulvertInletCoefficients", "CulvertInletCoefficients_CulvertY", inletCoeffID, UnitIndex.UnitlessUnit);

			culvert.SlopeCorrection = GetSupportElementDoubleValue("CulvertInletCoefficients", "CulvertInletCoefficients_CulvertSlopeCorrection", inletCoeffID, UnitIndex.UnitlessUnit);
			//Add 1 to make it 1 or 2
            culvert.EquationForm = 1 + (int)GetSupportElementValue("CulvertInletCoefficients", "InletEquationForm", inletCoeffID);

			// T1 and T2 are reset to zero whenever a coefficient row is applied.
			culvert.T1 = 0.0;
			culvert.T2 = 0.0;
		}

		private double GetUpstreamInvert()
		{
            return GetDomainElementDoubleValue("Conduit",
                "Physical", "Physical_UpstreamInvert", Topology.LinkId, UnitIndex.Feet);
		}

		/// <summary>
		/// Maps a conduit element ID to its start node ID through the BaseLink topology; the ID of
		/// any other element type comes back unchanged.
		/// </summary>
		private int GetStartNodeID(int id)
		{
			bool proper_flag = false;

			DomainElementType th = (DomainElementType)EngineInput.GetDomainElementTypeID(id);

			// Pipes, boxes and catalog pipes are all conduits in this domain.
			if (th == DomainElementType.ConduitElementManager)
				proper_flag = true;

			if (proper_flag)
				id = GetDomainElementReferencedID("BaseLink",                
                    "HMIDataSetTopology", "HMITopologyStartNodeID", id);

			return id;
		}

		/// <summary>
		/// Does the same mapping as GetStartNodeID, but for the stop node; a non-conduit ID, such
		/// as a node, is returned as given.
		/// </summary>
		private int GetStopNodeID(int id)
		{
			bool proper_flag = false;

			DomainElementType th = (DomainElementType)EngineInput.GetDomainElementTypeID(id);

			// Pipes, boxes and catalog pipes are all conduits in this domain.
			if (th == DomainElementType.ConduitElementManager)
				proper_flag = true;

			if (proper_flag)
				id = GetDomainElementReferencedID("BaseLink", 
                    "HMIDataSetTopology",
                    "HMITopologyStopNodeID", id);

			return id;

		}

		private double GetDownstreamInvert()
		{
			return GetDomainElementDoubleValue("Conduit",                
                "Physical", "Physical_DownstreamInvert", Topology.LinkId, UnitIndex.Feet);
		}

		/// <summary>
		/// Set only by the constructor. The loaders read LinkId, StartNodeID and
		/// OutletStructureData from it.
		/// </summary>
		protected IOutletStructureTopologyData Topology { get; private set; }
	}
}
