// Stand-in: the native pressure engine (the hydraulic and water-quality solver behind
// EngineAdapterImplBase, with its global engine arrays and extended EN calls). The engine is an
// outside program that no registry serves in the form the adapters call. This stand-in keeps the
// values that loading a model sets, per element index, and answers them back. Its hydraulic solve
// (PressureEngineSolver.cs) solves small pipe networks; a network it cannot solve, and every
// quality, fire-flow or flushing run, ends with the engine's failure code.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	internal sealed class PressureEngineNative
	{
		/// <summary>The engine's code for a run that it cannot carry out.</summary>
		internal const int EngineNotAvailableErrorCode = 110; // "cannot solve network hydraulic equations"

		private readonly Dictionary<KeyValuePair<string, int>, object> m_values = new Dictionary<KeyValuePair<string, int>, object>();
		private readonly List<string> m_calls = new List<string>();

		internal T Get<T>(string name, int index)
		{
			object value;
			return m_values.TryGetValue(new KeyValuePair<string, int>(name, index), out value) ? (T)value : default(T);
		}

		internal void Set(string name, int index, object value) { m_values[new KeyValuePair<string, int>(name, index)] = value; }

		internal void Call(string name) { m_calls.Add(name); }

		private readonly Dictionary<string, int> m_nodeIndexes = new Dictionary<string, int>();
		private readonly Dictionary<string, int> m_linkIndexes = new Dictionary<string, int>();

		/// <summary>Gives an engine node (1-based index) its label.</summary>
		internal void AddNode(int index, string label)
		{
			m_nodeIndexes[label] = index;
			Set("GetNodeLabel", index, label);
			Set("NodeCount", 0, Math.Max(index, Get<int>("NodeCount", 0)));
		}

		/// <summary>Gives an engine link (1-based index) its label.</summary>
		internal void AddLink(int index, string label)
		{
			m_linkIndexes[label] = index;
			Set("GetLinkLabel", index, label);
			Set("LinkCount", 0, Math.Max(index, Get<int>("LinkCount", 0)));
		}

		/// <summary>The index of a labelled node or link; 0 where the engine has no such label.</summary>
		internal int NodeIndex(string label) { int index; return m_nodeIndexes.TryGetValue(label, out index) ? index : 0; }

		internal int LinkIndex(string label) { int index; return m_linkIndexes.TryGetValue(label, out index) ? index : 0; }

		internal IList<string> Calls { get { return m_calls; } }

		/// <summary>A run that the engine cannot carry out: the call is kept and the engine's code returned.</summary>
		internal int Refuse(string name)
		{
			m_calls.Add(name);
			return EngineNotAvailableErrorCode;
		}

		internal IntPtr CloneGlobals() { return Marshal.AllocHGlobal(IntPtr.Size); }

		internal void FreeGlobals(IntPtr globals) { Marshal.FreeHGlobal(globals); }
	}
}

// The engine's native structures that the adapters hold pointers to; opaque here.
internal struct Sdemand { public double m_base; public int m_pattern; public IntPtr m_next; }
internal struct GlobalVariables { public IntPtr m_block; }

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	// The engine's time parameter codes.
	internal enum CalculationOption { EN_DURATION = 0 }

	internal static class WtrcNE
	{
		// The engine's results output managers.
		internal struct AuxiliaryOutputManagerBase { public int m_flags, m_offset, m_size, m_index, m_count; public bool m_enabled; }
		internal struct StandardAuxiliaryOutputManager { public AuxiliaryOutputManagerBase m_base; }
		internal struct ResultOutputManager { public StandardAuxiliaryOutputManager m_standard; }
		internal struct InputErrorsManager { public int m_count; }
	}

	/// <summary>
	/// The native engine's entry points that the adapters call (stand-in: see the top of this file).
	/// Setting options and loading succeed; what needs solved hydraulics returns the engine's failure.
	/// </summary>
	internal static unsafe class Module1
	{
		private static readonly WtrcNE.ResultOutputManager* s_resultOutput = (WtrcNE.ResultOutputManager*)Marshal.AllocHGlobal(sizeof(WtrcNE.ResultOutputManager));
		private static readonly WtrcNE.InputErrorsManager* s_inputErrors = (WtrcNE.InputErrorsManager*)Marshal.AllocHGlobal(sizeof(WtrcNE.InputErrorsManager));
		[ThreadStatic] private static GlobalVariables* t_globalVars;

		internal static GlobalVariables* tls_pGlobalVars { get { return t_globalVars; } }

		internal static int unmanagedAllocateModelingElementArrays() { *s_resultOutput = new WtrcNE.ResultOutputManager(); *s_inputErrors = new WtrcNE.InputErrorsManager(); return 0; }
		internal static int ENsaveinpfile(sbyte* fileName) { return PressureEngineNative.EngineNotAvailableErrorCode; }
		internal static WtrcNE.InputErrorsManager* GetInputErrorsManager() { return s_inputErrors; }
		internal static void ResetInputErrorsHistory(WtrcNE.InputErrorsManager* manager) { manager->m_count = 0; }
		internal static void CompactInputErrors(WtrcNE.InputErrorsManager* manager) { }
		internal static WtrcNE.ResultOutputManager* GetResultOutputManager() { return s_resultOutput; }
		internal static WtrcNE.StandardAuxiliaryOutputManager* GetStandardAuxiliaryOutput(WtrcNE.ResultOutputManager* manager) { return &manager->m_standard; }
		internal static void ResetAuxiliaryBase(WtrcNE.AuxiliaryOutputManagerBase* b) { *b = new WtrcNE.AuxiliaryOutputManagerBase(); }
		internal static int GetAuxiliaryBaseFlags(WtrcNE.AuxiliaryOutputManagerBase* b) { return b->m_flags; }
		internal static int GetAuxiliaryBaseOffset(WtrcNE.AuxiliaryOutputManagerBase* b) { return b->m_offset; }
		internal static int GetAuxiliaryBaseSize(WtrcNE.AuxiliaryOutputManagerBase* b) { return b->m_size; }
		internal static int GetAuxiliaryBaseIndex(WtrcNE.AuxiliaryOutputManagerBase* b) { return b->m_index; }
		internal static int GetAuxiliaryBaseCount(WtrcNE.AuxiliaryOutputManagerBase* b) { return b->m_count; }
		internal static void SetAuxiliaryBaseEnabled(WtrcNE.AuxiliaryOutputManagerBase* b, bool enabled) { b->m_enabled = enabled; }

		internal static int ENsettimeparam(CalculationOption option, int value) { return 0; }
		private static int s_pddNodesCount;
		private static int s_currentHydraulicTime;
		internal static int ENsetPddNodescount(int count) { s_pddNodesCount = count; return 0; }
		internal static int ENgetPddNodescount() { return s_pddNodesCount; }
		internal static int ENgetCurrentHydraulicTime() { return s_currentHydraulicTime; }
		internal static int ENSetDisconnectedNodesDemandAs0(bool isCheck) { return 0; }
		internal static void ENCriticalityCacheFlags() { }
		internal static void ENCriticalityRestoreFlags() { }
		internal static int ENSetCurrentHydraulicTime(int time) { s_currentHydraulicTime = time; return 0; }
		internal static int ENinitializeAccumulateVolumeArray(int code) { return 0; }
		internal static int ENsaveCurrenthyd() { return PressureEngineNative.EngineNotAvailableErrorCode; }
		internal static int ENsaveCurrenthyd_GV(GlobalVariables* globals) { return PressureEngineNative.EngineNotAvailableErrorCode; }
		internal static int ENrestoreOldTohyd() { return PressureEngineNative.EngineNotAvailableErrorCode; }
		internal static int ENCalculateAccumulateVolume(int code, int timeStep) { return PressureEngineNative.EngineNotAvailableErrorCode; }
		internal static int ENgetSystemVolume(int code, double* systemVolume) { return PressureEngineNative.EngineNotAvailableErrorCode; }
		internal static int ENUpdateDemands() { return PressureEngineNative.EngineNotAvailableErrorCode; }
		internal static void initreport(GlobalVariables* globals, sbyte wSBit, sbyte hSBit, sbyte junctionIsFixedFireFlowModel) { }
	}
}
