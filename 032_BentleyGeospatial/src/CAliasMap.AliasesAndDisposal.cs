using System;
using System.Collections;
using Bentley.Ogc;

namespace Bentley.Geospatial
{
	public partial class CAliasMap : IDisposable
	{
		/// <summary>
		/// Maps id to alias; false when the pair is there already.
		/// </summary>
		protected unsafe bool AddAlias(IOgcIdentifier id, IOgcIdentifier alias)
		{
			return NativeModule.Map(aliasMap).Add(id, alias, GetAuthorityNameMatchRequired());
		}

		/// <summary>
		/// Maps id to each identifier in aliases; true when any of them was added.
		/// </summary>
		protected bool AddAliases(IOgcIdentifier id, ArrayList aliases)
		{
			bool mapped = false;
			foreach (IOgcIdentifier alias in aliases)
				mapped = AddAlias(id, alias) || mapped;
			return mapped;
		}

		/// <summary>
		/// Adds to aliases the identifiers that id is mapped to; returns how many were added.
		/// </summary>
		public unsafe uint GetDirectionalAliases(ArrayList aliases, IOgcIdentifier id)
		{
			return NativeModule.Map(aliasMap).Find(aliases, id, true, false, GetAuthorityNameMatchRequired());
		}

		/// <summary>
		/// Adds to ids the identifiers that are mapped to id; returns how many were added.
		/// </summary>
		public unsafe uint GetIdentifiers(ArrayList ids, IOgcIdentifier id)
		{
			return NativeModule.Map(aliasMap).Find(ids, id, false, true, GetAuthorityNameMatchRequired());
		}

		/// <summary>
		/// Adds to ids the identifiers mapped to or from id, the map read both ways.
		/// </summary>
		public unsafe uint GetNonDirectionalIdentifiers(ArrayList ids, IOgcIdentifier id)
		{
			return NativeModule.Map(aliasMap).Find(ids, id, true, true, GetAuthorityNameMatchRequired());
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Frees the native map.
		/// </summary>
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (aliasMap != null)
			{
				NativeModule.DestroyAliasMap(aliasMap);
				NativeModule.delete(aliasMap);
				aliasMap = null;
			}
		}

		~CAliasMap()
		{
			Dispose(false);
		}
	}
}
