// Stand-in: the native pressure engine (the hydraulic and water-quality solver behind
// EngineAdapterImplBase, with its global engine arrays and extended EN calls). The engine is an
// outside program that no registry serves in the form the adapters call. This stand-in keeps the
// values that loading a model sets, per element index, and answers them back; it solves nothing:
// every hydraulic, quality, fire-flow or flushing run ends with the engine's failure code.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	internal sealed class PressureEngineNative
	{
		/// <summary>The engine's code for a run that it cannot carry out.</summary>
		internal const int EngineNotAvailableErrorCode = 110;

		private readonly Dictionary<KeyValuePair<string, int>, object> m_values = new Dictionary<KeyValuePair<string, int>, object>();
		private readonly List<string> m_calls = new List<string>();

		internal T Get<T>(string name, int index)
		{
			object value;
			return m_values.TryGetValue(new KeyValuePair<string, int>(name, index), out value) ? (T)value : default(T);
		}

		internal void Set(string name, int index, object value) { m_values[new KeyValuePair<string, int>(name, index)] = value; }

		internal void Call(string name) { m_calls.Add(name); }

		internal IList<string> Calls { get { return m_calls; } }

		internal void Refuse(string name)
		{
			m_calls.Add(name);
			throw new PressureEngineNotAvailableException(name);
		}

		internal IntPtr CloneGlobals() { return Marshal.AllocHGlobal(IntPtr.Size); }

		internal void FreeGlobals(IntPtr globals) { Marshal.FreeHGlobal(globals); }
	}

	/// <summary>The engine's failure: the native solver is not part of this program.</summary>
	public sealed class PressureEngineNotAvailableException : Exception
	{
		public PressureEngineNotAvailableException(string call)
			: base("The pressure engine could not run (" + call + "): engine error " + PressureEngineNative.EngineNotAvailableErrorCode + ", its native solver is not part of this program.") { }
	}
}

// The engine's native structures that the adapters hold pointers to; opaque here.
internal struct Sdemand { public double m_base; public int m_pattern; public IntPtr m_next; }
internal struct GlobalVariables { public IntPtr m_block; }
