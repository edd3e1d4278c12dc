/*
 * Declares the contracts a pressure simulator exposes for inspecting and changing the network
 * while it runs, and a separate contract for setting starting values. The dynamic editor inherits
 * the reader, so getters and setters for pumps, valves and pipes come in matching pairs. Link
 * blacklisting and fixed node demands can only be written; the reader reports just a blacklist
 * count.
 */
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.SCADA.Domain.Application.Simulator
{
	public interface IPressureEngineDynamicReader
	{
		PumpStatus GetPumpStatus(int pumpID);
		PumpStatus GetVSPBStatus(int pumpID);
		double GetPumpSpeed(int pumpID);

		ValveStatus GetValveStatus(int valveID);
		double GetValveSetting(int valveID);

		PipeStatus GetPipeStatus(int pipeID);

		int GetBlackListCount();
	}

	public enum PipeStatus
	{
		Open,
		Closed,
	}

	public enum ValveStatus
	{
		FullyOpen,
		/// <summary>
		/// Valves have a third, intermediate state, while pipes and pumps only switch between two.
		/// </summary>
		PartiallyOpenOrActive,
		FullyClosed,
	}

	public enum PumpStatus
	{
		Off,
		On
	}

	public interface IPressureEngineDynamicEditor : IPressureEngineDynamicReader
	{
		void SetPumpStatus(int pumpID, PumpStatus pumpStatus);
		void SetVSPBStatus(int pumpID, PumpStatus pumpStatus);
		void SetPumpSpeed(int pumpID, double speed);

		void SetValveStatus(int valveID, ValveStatus valveStatus);
		void SetValveSetting(int valveID, double setting);

		void SetPipeStatus(int pipeID, PipeStatus pipeStatus);

		void AddLinkToBlackList(int linkID, int timeFromStart, int duration);
		/// <summary>
		/// Removal takes the same three arguments as adding.
		/// </summary>
		void RemoveLinkFromBlackList(int linkID, int timeFromStart, int duration);
		
		void AddFixedNodeDemand(int nodeID, double additionalDemand);
		void RemoveFixedNodeDemand(int nodeID);
		
		void SetDisconnectedNodesDemandAs0(bool isCheck);

		void AddOperationalTimeStep(int timeFromStart); 
	}

	/// <summary>
	/// Does not inherit the reader, and adds tank levels and per-valve-type settings that the
	/// dynamic editor lacks.
	/// </summary>
	public interface IPressureEngineInitialSettingsEditor
	{
		// pump 
		void SetPumpInitialStatus(int pumpID, PumpStatus pumpStatus);
		void SetPumpInitialSpeed(int pumpID, double speed);

		// tank
		void SetTankInitialLevel(int tankID, double level);
		void SetTankInitialRENDATIA(int tankID, double rendatia);

		// valve
		void SetValveInitialStatus(int valveID, ValveStatus valveStatus);
		void SetFCVInitialSetting(int valveID, double flowSetting);
		void SetTCVInitialHeadlossSetting(int valveID, double headlossSetting);
		void SetPressureValveInitialRENDATIASetting(int valveID, double rendatiaSetting);
		void SetPressureValveInitialPressureSetting(int valveID, double pressureSetting);

		void SetPipeInitialStatus(int pipeID, PipeStatus pipeStatus);

		void SetTCVInitialRelativeClosure(int valveID, double relativeClosure);
	}
}
