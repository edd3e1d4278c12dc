// The native half of the skeletonizer, written in C#: the native C++ objects that the managed
// workers handle by pointer (operations, property cache, execution result, element maps and
// vectors). Each such object is a block of unmanaged memory whose first field holds a handle to a
// managed object carrying its state, as 182's native layer does. Plain records (CPipeData,
// CJunctionData, VERTICE, DEMAND) are value structs.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;

namespace NativeStandard
{
	/// <summary>
	/// Blocks of unmanaged memory whose first field is a handle to a managed object.
	/// </summary>
	internal static unsafe class NativeHandle
	{
		public static T* New<T>(object target) where T : unmanaged
		{
			IntPtr block = Marshal.AllocHGlobal(Math.Max(sizeof(T), IntPtr.Size));
			byte* bytes = (byte*)block;
			for (int i = 0; i < Math.Max(sizeof(T), IntPtr.Size); i++)
				bytes[i] = 0;
			*(IntPtr*)block = GCHandle.ToIntPtr(GCHandle.Alloc(target));
			return (T*)block;
		}

		public static TObject Of<TObject>(void* block) where TObject : class
		{
			if (block == null)
				return null;
			IntPtr handle = *(IntPtr*)block;
			return handle == IntPtr.Zero ? null : GCHandle.FromIntPtr(handle).Target as TObject;
		}

		public static void Delete(void* block)
		{
			if (block == null)
				return;
			IntPtr handle = *(IntPtr*)block;
			if (handle != IntPtr.Zero)
				GCHandle.FromIntPtr(handle).Free();
			Marshal.FreeHGlobal((IntPtr)block);
		}
	}

	/// <summary>
	/// std::map of element id to a value (candidate and immune element lists).
	/// </summary>
	public unsafe struct NativeElementMap
	{
		private IntPtr handle;

		public static NativeElementMap* Create()
		{
			return NativeHandle.New<NativeElementMap>(new SortedDictionary<int, int>());
		}

		internal static SortedDictionary<int, int> Of(NativeElementMap* map)
		{
			return NativeHandle.Of<SortedDictionary<int, int>>(map);
		}

		public void clear()
		{
			fixed (NativeElementMap* self = &this) Of(self).Clear();
		}

		public void insert(int id, int value)
		{
			fixed (NativeElementMap* self = &this) Of(self)[id] = value;
		}

		public bool contains(int id)
		{
			fixed (NativeElementMap* self = &this) return Of(self).ContainsKey(id);
		}

		public void erase(int id)
		{
			fixed (NativeElementMap* self = &this) Of(self).Remove(id);
		}

		public int size()
		{
			fixed (NativeElementMap* self = &this) return Of(self).Count;
		}

		/// <summary>
		/// The keys in ascending order, copied so that the map may change while they are walked.
		/// </summary>
		public int[] keys()
		{
			fixed (NativeElementMap* self = &this) return new List<int>(Of(self).Keys).ToArray();
		}
	}

	/// <summary>
	/// The vertices of a pipe's polyline, in order.
	/// </summary>
	public unsafe struct NativeVertexList
	{
		private IntPtr handle;

		public static NativeVertexList Create(GeometryPoint[] points)
		{
			NativeVertexList* block = NativeHandle.New<NativeVertexList>(new List<GeometryPoint>(points ?? new GeometryPoint[0]));
			NativeVertexList list = *block;
			// The handle now lives in the copy; only the block is freed.
			Marshal.FreeHGlobal((IntPtr)block);
			return list;
		}

		public GeometryPoint[] ToArray()
		{
			if (handle == IntPtr.Zero)
				return new GeometryPoint[0];
			return ((List<GeometryPoint>)GCHandle.FromIntPtr(handle).Target).ToArray();
		}
	}

	/// <summary>
	/// std::vector of DEMAND.
	/// </summary>
	public unsafe struct NativeDemandVector
	{
		private IntPtr handle;

		public static NativeDemandVector* Create()
		{
			return NativeHandle.New<NativeDemandVector>(new List<Syrofen.Water.Skeletonizer.Engine.DEMAND>());
		}

		internal static List<Syrofen.Water.Skeletonizer.Engine.DEMAND> Of(NativeDemandVector* vector)
		{
			return NativeHandle.Of<List<Syrofen.Water.Skeletonizer.Engine.DEMAND>>(vector);
		}

		public void clear()
		{
			fixed (NativeDemandVector* self = &this) Of(self).Clear();
		}

		public void push_back(Syrofen.Water.Skeletonizer.Engine.DEMAND demand)
		{
			fixed (NativeDemandVector* self = &this) Of(self).Add(demand);
		}

		public int size()
		{
			fixed (NativeDemandVector* self = &this) return Of(self).Count;
		}

		public Syrofen.Water.Skeletonizer.Engine.DEMAND at(int index)
		{
			fixed (NativeDemandVector* self = &this) return Of(self)[index];
		}
	}

	/// <summary>
	/// std::vector of unit demands (a DEMAND whose base flow is the unit load's and whose
	/// pattern is the unit demand load id; Count is the number of loading units).
	/// </summary>
	public unsafe struct NativeUnitDemandVector
	{
		private IntPtr handle;

		public static NativeUnitDemandVector* Create()
		{
			return NativeHandle.New<NativeUnitDemandVector>(new List<Syrofen.Water.Skeletonizer.Engine.DEMAND>());
		}

		internal static List<Syrofen.Water.Skeletonizer.Engine.DEMAND> Of(NativeUnitDemandVector* vector)
		{
			return NativeHandle.Of<List<Syrofen.Water.Skeletonizer.Engine.DEMAND>>(vector);
		}

		public void clear()
		{
			fixed (NativeUnitDemandVector* self = &this) Of(self).Clear();
		}

		public void push_back(Syrofen.Water.Skeletonizer.Engine.DEMAND demand)
		{
			fixed (NativeUnitDemandVector* self = &this) Of(self).Add(demand);
		}

		public int size()
		{
			fixed (NativeUnitDemandVector* self = &this) return Of(self).Count;
		}

		public Syrofen.Water.Skeletonizer.Engine.DEMAND at(int index)
		{
			fixed (NativeUnitDemandVector* self = &this) return Of(self)[index];
		}
	}

	/// <summary>
	/// std::vector of customer meter ids.
	/// </summary>
	public unsafe struct NativeCustomerMeterVector
	{
		private IntPtr handle;

		public static NativeCustomerMeterVector* Create()
		{
			return NativeHandle.New<NativeCustomerMeterVector>(new List<int>());
		}

		internal static List<int> Of(NativeCustomerMeterVector* vector)
		{
			return NativeHandle.Of<List<int>>(vector);
		}

		public void clear()
		{
			fixed (NativeCustomerMeterVector* self = &this) Of(self).Clear();
		}

		public void push_back(int id)
		{
			fixed (NativeCustomerMeterVector* self = &this) Of(self).Add(id);
		}

		public int size()
		{
			fixed (NativeCustomerMeterVector* self = &this) return Of(self).Count;
		}
	}
}

namespace Syrofen.Water.Skeletonizer.Engine
{
	using NativeStandard;

	/// <summary>
	/// One demand of a node: its base flow and its pattern (0 for none).
	/// </summary>
	public struct DEMAND
	{
		public double BaseFlow;
		public int PatternID;
		public double Count;
	}

	/// <summary>
	/// A vertex along a pipe.
	/// </summary>
	public struct VERTICE
	{
		public double X;
		public double Y;
	}

	/// <summary>
	/// The properties of a pipe that the workers compare and merge.
	/// </summary>
	public struct CPipeData
	{
		public int ID;
		public int StartNodeID;
		public int StopNodeID;
		public double Diameter;
		public double Length;
		public double Roughness;
		public double MinorLoss;
		public bool HasCheckValve;
		public int InstallationYear;
	}

	/// <summary>
	/// The properties of a junction that the workers compare.
	/// </summary>
	public struct CJunctionData
	{
		public int ID;
		public double Elevation;
		public double BaseDemand;
		public double UnitDemand;
		public double Emitter;
	}

	/// <summary>
	/// The state behind an operation: its conditions, its tolerances by attribute and its options
	/// by name.
	/// </summary>
	internal sealed class OperationState
	{
		public readonly List<double[]> Conditions = new List<double[]>();
		public readonly Dictionary<int, double> Tolerances = new Dictionary<int, double>();
		public readonly Dictionary<string, double> Options = new Dictionary<string, double>();
	}

	/// <summary>
	/// A skeletonizing operation. The derived operations (tolerance based, branch trim, series,
	/// parallel, inline valve replacement, scrubber) share its layout and are reached by casting
	/// the pointer.
	/// </summary>
	public unsafe struct COperation
	{
		private IntPtr handle;

		public static COperation* Create()
		{
			return NativeHandle.New<COperation>(new OperationState());
		}

		public static void Delete(COperation* operation)
		{
			NativeHandle.Delete(operation);
		}

		internal OperationState State
		{
			get { return handle == IntPtr.Zero ? null : (OperationState)GCHandle.FromIntPtr(handle).Target; }
		}

		public void add_condition(int attribute, int operatorType, double value)
		{
			State.Conditions.Add(new double[] { attribute, operatorType, value });
		}

		public int condition_count()
		{
			return State.Conditions.Count;
		}

		public void set_option(string name, double value)
		{
			State.Options[name] = value;
		}

		public double get_option(string name, double defaultValue)
		{
			double value;
			return State.Options.TryGetValue(name, out value) ? value : defaultValue;
		}
	}

	public unsafe struct CToleranceBasedOperation
	{
		private IntPtr handle;

		private OperationState State
		{
			get { return (OperationState)GCHandle.FromIntPtr(handle).Target; }
		}

		public void set_tolerance(int attribute, double value)
		{
			State.Tolerances[attribute] = value;
		}

		/// <summary>
		/// False when the operation sets no tolerance for the attribute.
		/// </summary>
		public bool get_tolerance(int attribute, double* value)
		{
			return State.Tolerances.TryGetValue(attribute, out *value);
		}

		public int tolerance_count()
		{
			return State.Tolerances.Count;
		}
	}

	public struct CSeriesPipeOperation { private IntPtr handle; }
	public struct CParallelPipeOperation { private IntPtr handle; }
	public struct CInlineIsolatingValveReplacementOperation { private IntPtr handle; }
	public struct CScrubberOperation { private IntPtr handle; }
	public struct CNonRemovableElementsManager { private IntPtr handle; }

	/// <summary>
	/// Cache of element properties read during an operation, so that changes made in Preview
	/// Mode (which never reach the data set) are seen by later steps.
	/// </summary>
	internal sealed class PropertyCacheState
	{
		public readonly Dictionary<int, CPipeData> Pipes = new Dictionary<int, CPipeData>();
		public readonly Dictionary<int, CJunctionData> Nodes = new Dictionary<int, CJunctionData>();
		public readonly Dictionary<int, double> Emitters = new Dictionary<int, double>();
		public readonly Dictionary<int, List<DEMAND>> Demands = new Dictionary<int, List<DEMAND>>();
		public readonly Dictionary<int, List<DEMAND>> UnitDemands = new Dictionary<int, List<DEMAND>>();
		public readonly Dictionary<int, List<int>> CustomerMeters = new Dictionary<int, List<int>>();
	}

	public unsafe struct CPropertyCache
	{
		private IntPtr handle;

		public static CPropertyCache* Create()
		{
			return NativeHandle.New<CPropertyCache>(new PropertyCacheState());
		}

		public static void Delete(CPropertyCache* cache)
		{
			NativeHandle.Delete(cache);
		}

		private PropertyCacheState State
		{
			get { return (PropertyCacheState)GCHandle.FromIntPtr(handle).Target; }
		}

		public void AddEmitter(int id, double value) { State.Emitters[id] = value; }
		public bool GetEmitter(int id, double* value) { return State.Emitters.TryGetValue(id, out *value); }

		public void AddPipe(int id, CPipeData* data) { State.Pipes[id] = *data; }
		public bool GetPipe(int id, CPipeData* data) { return State.Pipes.TryGetValue(id, out *data); }
		public void RemovePipe(int id) { State.Pipes.Remove(id); }

		public void AddNode(int id, CJunctionData* data) { State.Nodes[id] = *data; }
		public bool GetNode(int id, CJunctionData* data) { return State.Nodes.TryGetValue(id, out *data); }
		public void RemoveNode(int id) { State.Nodes.Remove(id); State.Demands.Remove(id); State.UnitDemands.Remove(id); State.Emitters.Remove(id); }

		public void AddNodeDemand(int id, NativeDemandVector* demands) { State.Demands[id] = new List<DEMAND>(NativeDemandVector.Of(demands)); }
		public bool GetNodeDemand(int id, NativeDemandVector* demands) { return Copy(State.Demands, id, NativeDemandVector.Of(demands)); }

		public void AddNodeUnitDemand(int id, NativeUnitDemandVector* demands) { State.UnitDemands[id] = new List<DEMAND>(NativeUnitDemandVector.Of(demands)); }
		public bool GetNodeUnitDemand(int id, NativeUnitDemandVector* demands) { return Copy(State.UnitDemands, id, NativeUnitDemandVector.Of(demands)); }

		public void AddNodeCustomerMeters(int id, NativeCustomerMeterVector* meters) { State.CustomerMeters[id] = new List<int>(NativeCustomerMeterVector.Of(meters)); }
		public bool GetNodeCustomerMeters(int id, NativeCustomerMeterVector* meters)
		{
			List<int> cached;
			if (!State.CustomerMeters.TryGetValue(id, out cached))
				return false;
			List<int> target = NativeCustomerMeterVector.Of(meters);
			target.Clear();
			target.AddRange(cached);
			return true;
		}

		private static bool Copy(Dictionary<int, List<DEMAND>> cache, int id, List<DEMAND> target)
		{
			List<DEMAND> cached;
			if (!cache.TryGetValue(id, out cached))
				return false;
			target.Clear();
			target.AddRange(cached);
			return true;
		}
	}

	/// <summary>
	/// The result of executed actions: the elements created, deleted and updated.
	/// </summary>
	internal sealed class ExecutionResultState : IProcessStatistics
	{
		private readonly HmIDCollection createdPipes = new HmIDCollection(), deletedPipes = new HmIDCollection(), updatedPipes = new HmIDCollection();
		private readonly HmIDCollection deletedNodes = new HmIDCollection(), updatedNodes = new HmIDCollection(), updatedCustomerMeters = new HmIDCollection();
		private readonly HmIDCollection failedPipes = new HmIDCollection(), failedNodes = new HmIDCollection(), createdIsolationValves = new HmIDCollection();
		private readonly HmIDCollection deletedTcvs = new HmIDCollection(), deletedPbvs = new HmIDCollection(), deletedGpvs = new HmIDCollection();

		public int PipesCreatedCount { get { return createdPipes.Count; } }
		public int PipesDeletedCount { get { return deletedPipes.Count; } }
		public int PipesUpdatedCount { get { return updatedPipes.Count; } }
		public int NodesDeletedCount { get { return deletedNodes.Count; } }
		public int NodesUpdatedCount { get { return updatedNodes.Count; } }
		public int CustomerMetersUpdatedCount { get { return updatedCustomerMeters.Count; } }
		public int FailedPipeDeleteCount { get { return failedPipes.Count; } }
		public int FailedNodeDeleteCount { get { return failedNodes.Count; } }
		public int TcvsDeletedCount { get { return deletedTcvs.Count; } }
		public int PbvsDeletedCount { get { return deletedPbvs.Count; } }
		public int GpvsDeletedCount { get { return deletedGpvs.Count; } }
		public int IsolationValvesCreatedCount { get { return createdIsolationValves.Count; } }
		public HmIDCollection CreatedPipes { get { return createdPipes; } }
		public HmIDCollection DeletedPipes { get { return deletedPipes; } }
		public HmIDCollection UpdatedPipes { get { return updatedPipes; } }
		public HmIDCollection DeletedNodes { get { return deletedNodes; } }
		public HmIDCollection UpdatedNodes { get { return updatedNodes; } }
		public HmIDCollection UpdatedCustomerMeters { get { return updatedCustomerMeters; } }
		public HmIDCollection FailedPipes { get { return failedPipes; } }
		public HmIDCollection FailedNodes { get { return failedNodes; } }
		public HmIDCollection CreatedIsolationValves { get { return createdIsolationValves; } }
		public HmIDCollection DeletedTcvs { get { return deletedTcvs; } }
		public HmIDCollection DeletedPbvs { get { return deletedPbvs; } }
		public HmIDCollection DeletedGpvs { get { return deletedGpvs; } }

		internal static void AddOnce(HmIDCollection ids, int id)
		{
			if (!ids.Contains(id))
				ids.Add(id);
		}

		internal static void RemoveIfThere(HmIDCollection ids, int id)
		{
			if (ids.Contains(id))
				ids.Remove(id);
		}
	}

	public unsafe struct EXECUTION_RESULT
	{
		private IntPtr handle;

		public static EXECUTION_RESULT* Create()
		{
			return NativeHandle.New<EXECUTION_RESULT>(new ExecutionResultState());
		}

		public static void Delete(EXECUTION_RESULT* result)
		{
			NativeHandle.Delete(result);
		}

		public static IProcessStatistics Statistics(EXECUTION_RESULT* result)
		{
			return NativeHandle.Of<ExecutionResultState>(result);
		}

		private ExecutionResultState State
		{
			get { return (ExecutionResultState)GCHandle.FromIntPtr(handle).Target; }
		}

		public void AddCreatedPipe(int id) { ExecutionResultState.AddOnce(State.CreatedPipes, id); }
		public void AddDeletedPipe(int id)
		{
			// A pipe made by an earlier action and deleted by a later one was neither made nor
			// kept: it leaves the created list instead of joining the deleted one.
			if (State.CreatedPipes.Contains(id))
				State.CreatedPipes.Remove(id);
			else
				ExecutionResultState.AddOnce(State.DeletedPipes, id);
			ExecutionResultState.RemoveIfThere(State.UpdatedPipes, id);
		}
		public void AddUpdatedPipe(int id) { ExecutionResultState.AddOnce(State.UpdatedPipes, id); }
		public void AddDeletedNode(int id) { ExecutionResultState.AddOnce(State.DeletedNodes, id); ExecutionResultState.RemoveIfThere(State.UpdatedNodes, id); }
		public void AddUpdatedNode(int id)
		{
			if (!State.DeletedNodes.Contains(id))
				ExecutionResultState.AddOnce(State.UpdatedNodes, id);
		}
		/// <summary>
		/// Records a deleted TCV (node type 5), PBV (6) or GPV (7).
		/// </summary>
		public void AddDeletedValve(int nodeType, int id)
		{
			switch (nodeType)
			{
				case 5: ExecutionResultState.AddOnce(State.DeletedTcvs, id); break;
				case 6: ExecutionResultState.AddOnce(State.DeletedPbvs, id); break;
				case 7: ExecutionResultState.AddOnce(State.DeletedGpvs, id); break;
			}
		}
		public void AddCreatedIsolationValve(int id) { ExecutionResultState.AddOnce(State.CreatedIsolationValves, id); }
		public void AddFailedPipe(int id) { ExecutionResultState.AddOnce(State.FailedPipes, id); }
		public void AddFailedNode(int id) { ExecutionResultState.AddOnce(State.FailedNodes, id); }
	}
}

/// <summary>
/// The action manager of a worker: the actions it found, kept in a handle in the block's first
/// field.
/// </summary>
internal unsafe partial struct CActionManager
{
	public static CActionManager* Create()
	{
		return NativeStandard.NativeHandle.New<CActionManager>(new List<int>());
	}
}
