/*
 * Abstract pattern tree node model for the PressureSetting category. The category is fixed here,
 * so subclasses provide only an id and an element manager.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public abstract class PressureSettingPatternTreeNodeModelBase : PatternTreeNodeModelBase
    {
        public PressureSettingPatternTreeNodeModelBase(int id,
                                                       ISupportElementManager amanager)
            : base(PatternCategoryEnum.PressureSetting, amanager, id)
        {
        }
    }
}
