/*
 * Abstract tree node model for the Constituent pattern category. It fixes the category passed to
 * the pattern node base, so subclasses supply only an id and an element manager.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public abstract class ConstituentPatternTreeNodeModelBase : PatternTreeNodeModelBase
    {
        public ConstituentPatternTreeNodeModelBase(int id,
                                                   ISupportElementManager amanager)
            : base(PatternCategoryEnum.Constituent, amanager, id)
        {
        }
    }
}
