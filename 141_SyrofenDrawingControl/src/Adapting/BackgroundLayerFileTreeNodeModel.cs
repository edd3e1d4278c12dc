using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.Control.Adapting
{
    //---[ Background Layer File Background Tree Node Model ]---------------------------------
    public class BackgroundLayerFileTreeNodeModel : BackgroundLayerBackgroundTreeNodeModel
    {
        //---[ BackgroundLayerFileTreeNodeModel ]---------------------------------
        public BackgroundLayerFileTreeNodeModel( 
          IBackgroundLayerDefinitionData    abackGroundLayerDefinitionData,
          BackgroundLayerTreeNodeModel      aparentNodelModel,
          string                            alabel,
          BackgroundLayerDefinitionManager backgroundLayerDefinitionManager)
          : base(abackGroundLayerDefinitionData, aparentNodelModel, alabel, backgroundLayerDefinitionManager, BackgroundLayerTreeNodeType.File)
        {

        }
    }
}
