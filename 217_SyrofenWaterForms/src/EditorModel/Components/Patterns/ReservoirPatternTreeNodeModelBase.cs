/*
 * Abstract tree node model for patterns that fixes the pattern category to Reservoir and passes
 * the element manager and node id on to PatternTreeNodeModelBase.
 */
#region Using

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public abstract class ReservoirPatternTreeNodeModelBase : PatternTreeNodeModelBase
	{
		public ReservoirPatternTreeNodeModelBase(int id, ISupportElementManager amanager)
			: base(PatternCategoryEnum.Reservoir, amanager, id)
		{
		}
	}
}
