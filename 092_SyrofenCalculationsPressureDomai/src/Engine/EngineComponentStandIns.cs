// Stand-ins for the pressure engine's own components that no part of the tree holds: the alert
// checker and its message file, the customer results calculator and file, the multi-species (MSX)
// engine and its results file, and the SCADA operator overrides and engine settings adapter.
// They are parts of the native engine, which is not rebuilt here (091's src/Native is the
// engine's stand-in): no alerts are defined, no customer, MSX or SCADA run is made, and the
// result files these read are never written, so each reader says that its file is not valid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.SCADA.Domain.Application.Simulator;

namespace Syrofen.Calculations.Pressure.Alerts
{
	/// <summary>
	/// Every method has an empty body, so the alert checks and the save can be called in any order
	/// and any number of times without effect, and they create no file.
	/// </summary>
	public class AlertManager
	{
		public void CheckForHydraulicAlerts(int timeStepIndex) { }
		public void CheckForHydraulicResultsAlerts(int simulationStartTime, List<int> resultTimes) { }
		public void SaveAlertMessages(int timeStepCount) { }
	}

	public class AlertMessageReader
	{
		public AlertMessageReader(string fileName) { FileName = fileName; }
		public string FileName { get; private set; }
		/// <summary>
		/// Open reports only whether a file with that name exists, and Close has nothing to
		/// release.
		/// </summary>
		public bool Open() { return File.Exists(FileName); }
		public void Close() { }
	}
}

namespace Syrofen.Calculations.Pressure.CustomerResultsCalculation
{
	public class CustomerResultsCalculator
	{
		/// <summary>
		/// Throws NotSupportedException on every call, before any argument is used, so a run that
		/// reaches this method stops there unless the caller catches the exception.
		/// </summary>
		public void CalculateCustomerResults(int scenarioID, int simulationStartTime, WaterResultDataConnection connection)
		{
			throw new NotSupportedException("The customer results calculation is part of the pressure engine, which is not available.");
		}
	}
}

namespace Syrofen.Calculations.Pressure.CustomerResultsReader
{
	/// <summary>
	/// Every query answers as it would for an absent file: Open and IsValid are false, MagicNumber
	/// and the customer count are zero, and each array has length zero, so a loop over customers or
	/// time steps runs zero times.
	/// </summary>
	public class CustomerResultsFileReader : IDisposable
	{
		public CustomerResultsFileReader(string fileName) { FileName = fileName; }
		public string FileName { get; private set; }
		public bool Open() { return false; }
		public bool IsValid { get { return false; } }
		public int MagicNumber { get { return 0; } }
		public int GetCustomerCount() { return 0; }
		/// <summary>
		/// Each get returns a new empty dictionary, so a lookup of any customer ID fails and any
		/// entries a caller adds are lost at the next get.
		/// </summary>
		public IDictionary<int, int> CustomerIDToIndexMap { get { return new Dictionary<int, int>(); } }
		public double[] GetAllCustomerPressures(int timeStep) { return new double[0]; }
		public double[] GetAllCustomerHeads(int timeStep) { return new double[0]; }
		public double[] GetMaxPressuresForAllCustomer() { return new double[0]; }
		public double[] GetMinPressuresForAllCustomer() { return new double[0]; }
		public double[] GetMaxHeadsForAllCustomer() { return new double[0]; }
		public double[] GetMinHeadsForAllCustomer() { return new double[0]; }
		public double[] GetPressuresForAllTimeSteps(int customerID) { return new double[0]; }
		public double[] GetHeadsForAllTimeSteps(int customerID) { return new double[0]; }
		public void Close() { }
		public void Dispose() { }
	}
}

namespace Syrofen.Calculations.Pressure.MSXResultsReader
{
	/// <summary>
	/// Open returns false and GetReportSteps returns zero, so a caller that checks either one finds
	/// no report steps to walk.
	/// </summary>
	public class MSXAnalysisResultsFileReader
	{
		public MSXAnalysisResultsFileReader(string fileName) { FileName = fileName; }
		public string FileName { get; private set; }
		public bool Open() { return false; }
		public int GetReportSteps() { return 0; }
		/// <summary>
		/// Returns -1 for any species name, which no array index can equal; the concentration
		/// queries return empty arrays whatever indexes they get.
		/// </summary>
		public int GetSpeciedIndexFor(string speciesName) { return -1; }
		public double[] GetNodeConcentrationOverTime(int speciesIndex, int nodeIndex) { return new double[0]; }
		public double[] GetLinkConcentrationOverTime(int speciesIndex, int linkIndex) { return new double[0]; }
		public void Close() { }
	}
}

namespace Syrofen.Calculations.Pressure.MSX.Engine
{
	/// <summary>
	/// Declares no members, so everything it does comes from EngineAdapter.
	/// </summary>
	public class MSXEngineAdapter : EngineAdapter
	{
	}
}

namespace Syrofen.Calculations.Pressure.SCADA
{
	/// <summary>
	/// Each member has an explicit value, so the integer form keeps its meaning if the members are
	/// reordered; a default SimulationMode holds 0, which is Historical.
	/// </summary>
	public enum SimulationMode
	{
		Historical = 0,
		NearRealtimeHydraulic = 1,
		RealtimeExtendedPeriod = 2,
		Fixed = 3,
		LiveExtendedPeriod = 4
	}

	/// <summary>
	/// Every setter throws on its first line, so no initial pump, tank, valve or pipe setting is
	/// ever applied through this editor.
	/// </summary>
	public class PressureEngineSCADAAdapter : IPressureEngineInitialSettingsEditor
	{
		/// <summary>
		/// A new exception is made on each call, so every throw gets its own stack trace from the
		/// setter that raised it.
		/// </summary>
		private static Exception NotAvailable() { return new NotSupportedException("SCADA runs are part of the pressure engine, which is not available."); }
		public void SetPumpInitialStatus(int pumpID, Syrofen.SCADA.Domain.Application.Simulator.PumpStatus pumpStatus) { throw NotAvailable(); }
		public void SetPumpInitialSpeed(int pumpID, double speed) { throw NotAvailable(); }
		public void SetTankInitialLevel(int tankID, double level) { throw NotAvailable(); }
		public void SetTankInitialRENDATIA(int tankID, double rendatia) { throw NotAvailable(); }
		public void SetValveInitialStatus(int valveID, Syrofen.SCADA.Domain.Application.Simulator.ValveStatus valveStatus) { throw NotAvailable(); }
		public void SetFCVInitialSetting(int valveID, double flowSetting) { throw NotAvailable(); }
		public void SetTCVInitialHeadlossSetting(int valveID, double headlossSetting) { throw NotAvailable(); }
		public void SetPressureValveInitialRENDATIASetting(int valveID, double rendatiaSetting) { throw NotAvailable(); }
		public void SetPressureValveInitialPressureSetting(int valveID, double pressureSetting) { throw NotAvailable(); }
		public void SetPipeInitialStatus(int pipeID, PipeStatus pipeStatus) { throw NotAvailable(); }
		public void SetTCVInitialRelativeClosure(int valveID, double relativeClosure) { throw NotAvailable(); }
	}
}

namespace Syrofen.Calculations.Pressure.SCADA.Overrides
{
	/// <summary>
	/// All three methods are empty, so the time argument is ignored and element settings are left
	/// untouched, whatever order the methods are called in.
	/// </summary>
	public class EngineOverrideManager
	{
		public void RestoreElementOverrides(int time) { }
		public void ApplyElementOverrides(int time) { }
		public void FinalizeElementOverrides() { }
	}
}
