// The native half of CAliasMap, written in C#: the C++ runtime's new and delete that CAliasMap
// calls, and the multi-directional alias map it builds in native memory. The native map is a
// block whose first word holds a handle to the managed AliasPairs that keeps its pairs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Ogc;

namespace std
{
	internal struct TAliasMultiDirectionalMap
	{
		internal IntPtr pairs;
	}
}

namespace Bentley.Geospatial
{
	internal static unsafe class NativeModule
	{
		internal static void* @new(ulong size)
		{
			void* block = (void*)Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, (ulong)sizeof(std.TAliasMultiDirectionalMap)));
			((std.TAliasMultiDirectionalMap*)block)->pairs = IntPtr.Zero;
			return block;
		}

		internal static void delete(void* block)
		{
			if (block != null)
				Marshal.FreeHGlobal((IntPtr)block);
		}

		internal static std.TAliasMultiDirectionalMap* ConstructAliasMap(std.TAliasMultiDirectionalMap* map)
		{
			map->pairs = GCHandle.ToIntPtr(GCHandle.Alloc(new AliasPairs()));
			return map;
		}

		internal static void DestroyAliasMap(std.TAliasMultiDirectionalMap* map)
		{
			if (map->pairs != IntPtr.Zero)
			{
				GCHandle.FromIntPtr(map->pairs).Free();
				map->pairs = IntPtr.Zero;
			}
		}

		internal static AliasPairs Map(std.TAliasMultiDirectionalMap* map)
		{
			return (AliasPairs)GCHandle.FromIntPtr(map->pairs).Target;
		}
	}

	/// <summary>
	/// The pairs of the map (identifier, alias), looked up from either side. Identifiers match by
	/// their whole key, or by their authority code alone when no authority name match is required.
	/// </summary>
	internal sealed class AliasPairs
	{
		private readonly List<KeyValuePair<IOgcIdentifier, IOgcIdentifier>> m_pairs = new List<KeyValuePair<IOgcIdentifier, IOgcIdentifier>>();

		internal bool Add(IOgcIdentifier id, IOgcIdentifier alias, bool authorityNameMatchRequired)
		{
			foreach (KeyValuePair<IOgcIdentifier, IOgcIdentifier> pair in m_pairs)
			{
				if (Matches(pair.Key, id, authorityNameMatchRequired) && Matches(pair.Value, alias, authorityNameMatchRequired))
					return false;
			}
			m_pairs.Add(new KeyValuePair<IOgcIdentifier, IOgcIdentifier>(id, alias));
			return true;
		}

		/// <summary>
		/// Adds to results the aliases of id (forward) and the identifiers whose alias is id
		/// (backward); returns how many were added.
		/// </summary>
		internal uint Find(ArrayList results, IOgcIdentifier id, bool forward, bool backward, bool authorityNameMatchRequired)
		{
			uint found = 0;
			foreach (KeyValuePair<IOgcIdentifier, IOgcIdentifier> pair in m_pairs)
			{
				if (forward && Matches(pair.Key, id, authorityNameMatchRequired))
				{
					results.Add(pair.Value);
					found++;
				}
				if (backward && Matches(pair.Value, id, authorityNameMatchRequired))
				{
					results.Add(pair.Key);
					found++;
				}
			}
			return found;
		}

		private static bool Matches(IOgcIdentifier first, IOgcIdentifier second, bool authorityNameMatchRequired)
		{
			return authorityNameMatchRequired
				? string.Equals(first.GetKey(), second.GetKey(), StringComparison.Ordinal)
				: string.Equals(first.GetAuthorityCode(), second.GetAuthorityCode(), StringComparison.Ordinal);
		}
	}
}
