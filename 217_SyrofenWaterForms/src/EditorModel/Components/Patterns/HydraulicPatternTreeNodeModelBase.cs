/*
 * Abstract pattern tree node model for the Hydraulic category. The category is fixed here, so
 * subclasses pass only an id and an element manager.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public abstract class HydraulicPatternTreeNodeModelBase : PatternTreeNodeModelBase
    {
        public HydraulicPatternTreeNodeModelBase(int id, ISupportElementManager amanager)
            : base(PatternCategoryEnum.Hydraulic, amanager, id)
        {
        }
    }
}
