namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// A tree node representing a prototype folder.
    /// </summary>
    public class PrototypeFolderTreeNodeModel : PrototypeTreeNodeModel
    {

        #region Constructors (1)

        /// <summary>
        /// PrototypeFolderTreeNodeModel constructor.
        /// </summary>
        /// <param name="atype">type of the node</param>
        /// <param name="adomainElementTypeId">element type of node</param>
        /// <param name="aidentifier">object identifier the node represents</param>
        /// <param name="alabel">label of the node</param>
        public PrototypeFolderTreeNodeModel(int atype, int adomainElementTypeId, int aidentifier, string alabel)
            : base(null, atype, adomainElementTypeId, aidentifier, alabel) 
        {
            // Folders use image 0 whether selected or not.
            imageIndex = 0;
            selectedImageIndex = 0;
        }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        /// <summary>
        /// Compares the nodes for ordering in the tree, descending down.
        /// </summary>
        /// <param name="aobject">node to compare to</param>
        /// <returns>0 for the same folder, otherwise -1</returns>
        public override int CompareTo(object aobject)
        {
            if (aobject == null || GetType() != aobject.GetType())
                return -1;

            PrototypeFolderTreeNodeModel other;
            other = (PrototypeFolderTreeNodeModel)aobject;

            // Folders match on node type and domain element type only. The identifier is ignored,
            // so folders of the same type and element type compare equal.
            if ((other.PrototypeTreeNodeType == PrototypeTreeNodeType) && (other.DomainElementTypeId == DomainElementTypeId))
                return 0;

            return -1;
        }

        #endregion Methods
    }
}
