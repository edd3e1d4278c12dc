/*
 * Decides which network nodes get a node data line and writes each line as fixed-width fields in
 * the " {0, 9:G}" format. The base class calls CheckIfNeedWriteNodeData to filter nodes and
 * WriteLADData to write them, and the field order inside each writer is the record layout.
 * Pressure junctions and air valves share one layout: the node's elevation, then elevation plus
 * PressureJunctionHight, then PressureJunctionDiameter. Air valve elevations are loaded in meters
 * in one pass and then kept.
 */
using System.IO;

using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Support.Units;
using Syrofen.LicensingFacade;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	public class SWGNodeInputCreator : NodeInputCreatorBase
	{
		/// <summary>
		/// With an elevation of 100, a pressure junction or air valve writes 100, 0, 101 and 0.01
		/// before the curve id and head loss.
		/// </summary>
		const double PressureJunctionDiameter = 0.01;
		const double PressureJunctionHight = 1d;

		public SWGNodeInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license)
			: base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
		{
		}

		protected override bool CheckIfNeedWriteNodeData(int nodeId)
		{
			DomainElementType nodeType = (DomainElementType)InputData.DomainDataSet.DomainElementTypeID(nodeId);
			switch (nodeType)
			{
				case DomainElementType.ManholeElementManager:
				case DomainElementType.CatchBasinElementManager:
				case DomainElementType.PondElementManager:
				case DomainElementType.WetWellElementManager:
				case DomainElementType.JunctionChamberElementManager:
				case DomainElementType.PressureJunctionElementManager:
					{
						return true;
					}
				case DomainElementType.Headwall:
					{
						// A headwall is written only when its derived boundary type is 0 or 3 and
						// it has no cross section. Every other combination returns false.
						IDomainElementManager dem = InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
						IField hasCrossSectionField = dem.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
						IField boundaryTypeResultField = dem.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
						int boundaryType = (int)boundaryTypeResultField.GetValue(nodeId);
						bool hasCrossSection = (bool)hasCrossSectionField.GetValue(nodeId);
						switch (boundaryType)
						{
							case 0:
							case 3:
							{
								return !hasCrossSection;
							}
						}
						return false;
					}
				default:
					{
						// Of the unlisted types, only air valves are written.
						bool retVal = (nodeType == DomainElementType.AirValveElementManager);
						return retVal;
					}
			}
		}

		/// <summary>
		/// Node types not matched here write nothing.
		/// </summary>
		protected override void WriteLADData(int nodeId, DomainElementType nodeType)
		{
			switch (nodeType)
			{
				case DomainElementType.ManholeElementManager:
					{
						WriteManholeLAD(nodeId);
						break;
					}
				case DomainElementType.Headwall:
					{
						WriteHeadwallLAD(nodeId);
						break;
					}
				case DomainElementType.CatchBasinElementManager:
					{
						WriteCatchbasinLAD(nodeId);
						break;
					}
				case DomainElementType.PondElementManager:
					{
						WritePondLAD(nodeId);
						break;
					}
				case DomainElementType.WetWellElementManager:
					{
						WriteWetWellLAD(nodeId);
						break;
					}
				case DomainElementType.JunctionChamberElementManager:
					{
						WriteJunctionChamberLAD(nodeId);
						break;
					}
				case DomainElementType.PressureJunctionElementManager:
					{
						WritePressureJunctionLAD(nodeId);
						break;
					}
				case DomainElementType.AirValveElementManager:
					{
						WriteAirValveLAD(nodeId);
						break;
					}
			}
		}

		private void WriteJunctionChamberLAD(int nodeId)
		{
			// The cast requires the network input to be an IxsalioDomainNetworkElementInput.
			IxsalioDomainNetworkElementInput networkInput = (IxsalioDomainNetworkElementInput)NetworkInput;
			SW.Write(" {0, 9:G}", 1);
			double invert = networkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
			WriteDouble(" {0, 9:G}", invert);

			// Written as a literal 0.0, not read from the node.
			WriteDouble(" {0, 9:G}", 0.0);

			// Validation only, no actually write to SWM
			const bool SHOW_WARNING_MESSAGE = true;
			double groundElevation = networkInput.BaseNodeInput().Physical_GroundElevation(nodeId);
			double topElevation;
			
			// The set-top-to-ground flag chooses between the ground elevation and the stored top
			// elevation.
			IField  setTopToGroundField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_SetTopToGroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.JunctionChamberElementManager);
			bool    setTopToGround = (bool)setTopToGroundField.GetValue(nodeId);
			if (setTopToGround)
			{
				topElevation = groundElevation;
			}
			else
			{
				topElevation = networkInput.JunctionChamberElementInput().Physical_TopElevation(nodeId);
			}

			// The validation receives the same invert and top values that are written, and it
			// reports through the file creator's notification list.
			Syrofen.SewerGEMS.Calculations.Validation.JunctionChamberValidation.ValidateJunctionChamberElevations(ScenarioId, nodeId, invert, topElevation, groundElevation, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, SHOW_WARNING_MESSAGE);


			// Top Elevation will be output rather invertElevation to simulate maximum holding capacity
			WriteDouble(" {0, 9:G}", topElevation);
			double transitionLength = networkInput.JunctionChamberElementInput().Physical_TransitionLength(nodeId);
			WriteDouble(" {0, 9:G}", transitionLength);
			
			// headless curve id
			SW.Write(" {0, 9:G}", 1);
			
			//head loss: <Junction Chamber Curve ID>
			WriteDoubleLine(" {0, 9:G}", GetManholeCatchbasinHeadLoss(nodeId, false));
		}

		// Pressure Junction
		private void WritePressureJunctionLAD(int nodeId)
		{
			IxsalioDomainNetworkElementInput networkInput = (IxsalioDomainNetworkElementInput)NetworkInput;
			SW.Write(" {0, 9:G}", 1);
			double elevation = ((IxsalioDomainNetworkElementInput)NetworkInput).PressureJunctionElementInput().Physical_PressureJunctionElevation(nodeId);
			WriteDouble(" {0, 9:G}", elevation);

			WriteDouble(" {0, 9:G}", 0.0);
			// The pressure junction is given a fixed height of 1 above its elevation.
			double height = elevation + PressureJunctionHight;
			WriteDouble(" {0, 9:G}", height);
			WriteDouble(" {0, 9:G}", PressureJunctionDiameter);

			// head loss curve id
			SW.Write(" {0, 9:G}", 1);
			WriteDoubleLine(" {0, 9:G}", 0);
		}

		// Air Valve: Treated as Pressure Junction
		private void WriteAirValveLAD(int nodeId)
		{
			SW.Write(" {0, 9:G}", 1);
			// The indexer lookup assumes every air valve id is present in the dictionary.
			double invert = AirValveInvertDic[nodeId];
			WriteDouble(" {0, 9:G}", invert);

			WriteDouble(" {0, 9:G}", 0.0);
			double height = invert + PressureJunctionHight;
			WriteDouble(" {0, 9:G}", height);
			WriteDouble(" {0, 9:G}", PressureJunctionDiameter);

			// head loss curve id
			SW.Write(" {0, 9:G}", 1);
			WriteDoubleLine(" {0, 9:G}", 0);
		}

		/// <summary>
		/// This is null until the first air valve is written, and then it holds every air valve
		/// elevation.
		/// </summary>
		IHmIDToDoubleDictionary m_airValveInvertDic = null;
		private IHmIDToDoubleDictionary AirValveInvertDic
		{
			get
			{
				if (m_airValveInvertDic == null)
				{
					IField elevField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_AirValveElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.AirValveElementManager);
					IUnitizedField unitField = (IUnitizedField)elevField; // return elevation unites meters
					// The working unit is set before GetValues, so the values come back in meters.
					unitField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
					m_airValveInvertDic = (IHmIDToDoubleDictionary)elevField.GetValues();
				}

				return m_airValveInvertDic;
			}
		}
	}
}
