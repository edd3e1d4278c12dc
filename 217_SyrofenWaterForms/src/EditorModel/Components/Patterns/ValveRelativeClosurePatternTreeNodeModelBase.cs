/*
 * Abstract tree node model for patterns whose category is fixed to ValveRelativeClosure; the id
 * and element manager go unchanged to the base.
 */
#region Using

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public abstract class ValveRelativeClosurePatternTreeNodeModelBase : PatternTreeNodeModelBase
	{
		public ValveRelativeClosurePatternTreeNodeModelBase(int id, ISupportElementManager amanager)
			: base(PatternCategoryEnum.ValveRelativeClosure, amanager, id)
		{
		}
	}
}
