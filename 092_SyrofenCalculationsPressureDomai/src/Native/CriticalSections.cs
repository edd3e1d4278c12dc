// The native half of the fire-flow run's locking (the C++ runtime's new and delete and the Win32
// critical sections that FireFlowRunHelper and FireFlowPerformanceMonitor call), written in C#:
// memory comes from the process heap, and each critical section is a monitor held in a table
// under the section's address, which is re-entrant for its owning thread as a critical section is.
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;

namespace Syrofen.Calculations.Pressure.Domain
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct _RTL_CRITICAL_SECTION
	{
		public IntPtr DebugInfo;
		public int LockCount;
		public int RecursionCount;
		public IntPtr OwningThread;
		public IntPtr LockSemaphore;
		public UIntPtr SpinCount;
	}

	internal static unsafe class Module1
	{
		private static readonly ConcurrentDictionary<IntPtr, object> s_sections = new ConcurrentDictionary<IntPtr, object>();

		internal static void* @new(uint size) { return Marshal.AllocHGlobal((int)size).ToPointer(); }

		internal static void delete(void* pointer) { Marshal.FreeHGlobal(new IntPtr(pointer)); }

		internal static void InitializeCriticalSection(_RTL_CRITICAL_SECTION* section)
		{
			*section = new _RTL_CRITICAL_SECTION();
			s_sections[new IntPtr(section)] = new object();
		}

		internal static void EnterCriticalSection(_RTL_CRITICAL_SECTION* section) { Monitor.Enter(s_sections[new IntPtr(section)]); }

		internal static void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section) { Monitor.Exit(s_sections[new IntPtr(section)]); }

		internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section)
		{
			object removed;
			s_sections.TryRemove(new IntPtr(section), out removed);
		}
	}
}
