namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	using System.Collections;
	using Syrofen.Domain;
	using Syrofen.Support.Support;

	/// <summary>
	/// Selects the rows of a collection field (a catalog entry's class sizes or curves) whose
	/// fields equal the filters' values, as the channel and conduit adapters look a class size up
	/// by its Guid (those callers filter by equality only and sort nothing). Rows come back in the
	/// order of their ids.
	/// </summary>
	internal static class CollectionFieldListManagerSelection
	{
		public static HmIDCollection SelectElementIDs(this ICollectionFieldListManager manager, SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			HmIDCollection ids = new HmIDCollection();
			for (int row = 0; row < manager.Count; row++)
			{
				bool matches = true;
				foreach (FilterContext filter in filterContexts)
				{
					if (!object.Equals(filter.Field.GetValue(row), filter.Value))
					{
						matches = false;
						break;
					}
				}
				if (matches)
				{
					ids.Add(row);
				}
			}
			return ids;
		}
	}
}
