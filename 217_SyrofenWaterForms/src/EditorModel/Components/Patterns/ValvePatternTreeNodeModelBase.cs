/*
 * Abstract tree node model for patterns whose category is fixed to Valve; the id and element
 * manager go on to the base.
 */
#region Using

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public abstract class ValvePatternTreeNodeModelBase : PatternTreeNodeModelBase
	{
		public ValvePatternTreeNodeModelBase(int id, ISupportElementManager amanager)
			: base(PatternCategoryEnum.Valve, amanager, id)
		{
		}
	}
}
