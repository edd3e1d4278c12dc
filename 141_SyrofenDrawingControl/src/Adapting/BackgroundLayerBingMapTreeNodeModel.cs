using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.Control.Adapting
{
    //---[ Background Bing Map Tree Node Model ]---------------------------------
    public class BackgroundLayerBingMapTreeNodeModel : BackgroundLayerBackgroundTreeNodeModel
    {
        //---[ BackgroundLayerBingMapTreeNodeModel ]------------------------------
        public BackgroundLayerBingMapTreeNodeModel(
          IBackgroundLayerDefinitionData abackGroundLayerDefinitionData,
          string alabel,
          BackgroundLayerDefinitionManager backgroundLayerDefinitionManager)
          : base(abackGroundLayerDefinitionData, null, alabel, backgroundLayerDefinitionManager, BackgroundLayerTreeNodeType.VirtualMaps)
        {

        }
    }
}
