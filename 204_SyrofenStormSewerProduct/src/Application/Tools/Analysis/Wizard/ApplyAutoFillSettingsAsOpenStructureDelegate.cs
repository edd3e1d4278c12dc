/*
 * Declares a void callback that receives a ScenarioCreatorElement and an IDF auto-fill collection
 * field list manager to apply to it.
 */
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
    public delegate void ApplyAutoFillSettingsDelegate(ScenarioCreatorElement creator, 
                                                       IDFAutoFillCollectionFieldListManager autoFill);
}
