/*
 * Form model for the RSS settings form, created under the name "RssSettings"; it adds nothing to
 * its base form model.
 */
using Syrofen.Framework.Application;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.RSS;

namespace Syrofen.Drawing.Control.Application
{
    public class RssSettingsFormModel : SyrofenFormModel
    {
        public RssSettingsFormModel(IApplicationModel applicationModel)
            : base("RssSettings", applicationModel)
        {
        }
    }
}
