/*
 * Writes imported drainage pipes into the domain by choosing which pipes to pass to SetData(pipe).
 * The pipes are either those named in a network's Links list, resolved on the importer project, or
 * every entry in LinkMap.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Zalveria.MicroStation.Telremex.Data;
using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex.Import
{
	public partial class DrainagePipeImporter: DrainagePipeProcessor
	{
		public DrainagePipeImporter(DrainageImporterProject pProj)
			: base(pProj)
		{
		}

		/// <summary>
		/// A null network writes nothing. Fields are initialized before the first pipe is written,
		/// and entries in Links that are not strings are skipped.
		/// </summary>
		public virtual void SetData(DrainageNetwork pNetwork)
		{
			if (pNetwork != null)
			{
				if (!Initialized)
					InitializeFields(true);

				// Set the links
				for (int i = 0; i < pNetwork.Links.Count; i++)
				{
					string linkName = pNetwork.Links[i] as string;
					if (linkName != null)
					{
						DrainageNetworkPipe pPipe = (ProjectData as DrainageImporterProject).Pipe(linkName);
						SetData(pPipe);
					}
				}
			}
		}

		/// <summary>
		/// Writes every pipe in LinkMap in the map's enumeration order, initializing the fields
		/// first if needed.
		/// </summary>
		public virtual void SetData()
		{
			bool bTrue = true;
			if ( ! Initialized )
				InitializeFields(true);
			System.Collections.IDictionaryEnumerator enumerator = ProjectData.LinkMap.GetEnumerator();
			if (enumerator != null && enumerator.MoveNext() == bTrue)
			{
				do
				{
					DrainageNetworkPipe pPipe = enumerator.Value as DrainageNetworkPipe;
					SetData(pPipe);
				}
				while (enumerator.MoveNext() == bTrue);
			}
		}

		protected static void SetGutterData(DrainageNetworkPipe pPipe, int CurrentId)
		{
		}
	}
}
