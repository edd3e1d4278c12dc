/*
 * A tree node for one background layer, whose check box and label read and write that layer object
 * directly. The identifier passed to the constructor must also implement IBackgoundLayer, or the
 * property casts throw at run time. Label editing is allowed, and the definition manager is kept
 * for derived node types.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Domain;


namespace Syrofen.Drawing.Control.Adapting
{
    //---[ Background Layer Background Tree Node Model ]----------------------
    public class BackgroundLayerBackgroundTreeNodeModel : BackgroundLayerTreeNodeModel
    {

        /// <summary>
        /// Only stored here; this class never reads it, so it is protected for the use of derived
        /// node models.
        /// </summary>
        protected BackgroundLayerDefinitionManager m_backgroundLayerDefinitionManager;
        #region Tree Node Model Overrides

        public override bool AllowLabelEdit
        {
            get { return true; }
        }
        public override bool Checked
        {
            // Ticking or clearing the node sets the layer's Visible flag, so the tree's check
            // state is the layer's visibility and is not stored on the node.
            get { return ((IBackgoundLayer)this.Identifier).Visible; }
            set { ((IBackgoundLayer)this.Identifier).Visible = value; }
        }

        public override string Label
        {
            // Renames go to the layer object instead of the base class's stored label, so they
            // stay with the layer and not with this node instance.
            get { return ((IBackgoundLayer)this.Identifier).Label; }
            set { ((IBackgoundLayer)this.Identifier).Label = value; }
        }

        #endregion

        //---[ BackgroundLayerBackgroundTreeNodeModel ]---------------------------
        public BackgroundLayerBackgroundTreeNodeModel(
          IBackgroundLayerDefinitionData   abackGroundLayerDefinitionData,
          BackgroundLayerTreeNodeModel aparentNodelModel,
          string alabel,
          BackgroundLayerDefinitionManager backgroundLayerDefinitionManager, 
          BackgroundLayerTreeNodeType backgroundLayerTreeNodeType)
          : base((int)backgroundLayerTreeNodeType, abackGroundLayerDefinitionData, aparentNodelModel, alabel)
        {
            m_backgroundLayerDefinitionManager = backgroundLayerDefinitionManager;
        }
    }
}
