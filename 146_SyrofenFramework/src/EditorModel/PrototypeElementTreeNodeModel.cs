namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// A tree node representing a prototype element.
    /// </summary>
    public class PrototypeElementTreeNodeModel : PrototypeTreeNodeModel
    {
        #region Constructors (1)

        /// <summary>
        /// PrototypeElementTreeNodeModel constructor.
        /// </summary>
        /// <param name="parent">parent</param>
        /// <param name="atype">type of the node</param>
        /// <param name="adomainElementTypeId">element type of node</param>
        /// <param name="aidentifier">object identifier the node represents</param>
        /// <param name="alabel">label of the node</param>
        public PrototypeElementTreeNodeModel(PrototypeTreeNodeModel parent, int atype,
            int adomainElementTypeId, int aidentifier, string alabel) :
            base(parent, atype, adomainElementTypeId, aidentifier, alabel)
        {
            imageIndex = 0;
            // An element node switches to image 1 when selected.
            selectedImageIndex = 1;
        }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        /// <summary>
        /// Compares the nodes for ordering in the tree, descending down
        /// </summary>
        /// <param name="aobject">node to compare to</param>
        /// <returns>0 for the same element, otherwise -1</returns>
        public override int CompareTo(object aobject)
        {
            if (aobject == null || GetType() != aobject.GetType())
                return -1;

            PrototypeElementTreeNodeModel other;
            other = (PrototypeElementTreeNodeModel)aobject;

            // Element nodes match on node type and identifier cast to int. Every element node's
            // Identifier must therefore be an int.
            if ((other.PrototypeTreeNodeType == PrototypeTreeNodeType) && ((int)other.Identifier == (int)Identifier))
                return 0;

            return -1;
        } 
        #endregion Methods
   }
}
