/*
 * A placeholder result row for a tree search with no matches. It has no image and an empty path.
 */
namespace Syrofen.Framework.Windows.Forms.Adapting
{
	public class EmptyTreeSearchResult : TreeSearchResult
	{
		public EmptyTreeSearchResult()
		{
			ImageIndex = -1;
			Label = "*No results found*";
			Path = string.Empty;
		}
	}
}
