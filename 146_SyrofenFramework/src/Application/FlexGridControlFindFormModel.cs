/*
 * Form model for the flex grid find form; it adds nothing beyond its fixed name.
 */
namespace Syrofen.Framework.Application
{
    public class FlexGridControlFindFormModel : SyrofenFormModel
    {
        public FlexGridControlFindFormModel(IApplicationModel applicationModel)
            : base("FlexGridControlFindFormModel", applicationModel)
        {
        }
    }
}
