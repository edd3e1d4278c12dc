using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Base representation of a prototype tree node.
    /// </summary>
    public class PrototypeTreeNodeModel : TreeNodeModelBase, IDomainElementTypeIdentifiable
    {
        #region Constructors (1)

        /// <summary>
        /// Constructor. A null parent indicates a root node.
        /// </summary>
        /// <param name="parent">parent node</param>
        /// <param name="atype">type of the node</param>
        /// <param name="adomainElementTypeId">element type of node</param>
        /// <param name="aidentifier">object identifier the node represents</param>
        /// <param name="alabel">label of the node</param>
        public PrototypeTreeNodeModel(PrototypeTreeNodeModel parent, int atype, int adomainElementTypeId, int aidentifier, string alabel)
            : base(atype, aidentifier) 
        { 
            // A null parent marks a root node.
            Parent = parent; 
            m_DomainElementTypeId = adomainElementTypeId;
            m_stringLabel = alabel;
            m_Id = aidentifier;
        }
        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        /// <summary>
        /// Compares the nodes for ordering in the tree, descending down.
        /// </summary>
        /// <param name="aobject">node to compare to</param>
        /// <returns>0 for the same node, otherwise -1</returns>
        public override int CompareTo(object aobject)
        {
            // CompareTo returns only 0 or -1, never 1. It is an equality test, not an ordering.
            if (aobject == null || GetType() != aobject.GetType())
                return -1;

            PrototypeTreeNodeModel other;
            other = (PrototypeTreeNodeModel)aobject;

            // Identifier is compared with object.Equals, so two boxed ints with the same value
            // match.
            if ((other.PrototypeTreeNodeType == PrototypeTreeNodeType) && object.Equals(other.Identifier, Identifier))
                return 0;

            return -1;
        }
        #endregion Methods

        #region Properties (7)

        /// <summary>
        /// Parent node.
        /// </summary>
        public PrototypeTreeNodeModel Parent { get; private set; }

        /// <summary>
        /// Strongly typed prototype tree node type.
        /// </summary>
        public PrototypeTreeNodeType PrototypeTreeNodeType { get { return (PrototypeTreeNodeType)Type; } }

        /// <summary>
        /// The display name.
        /// </summary>
        public string Label
        {
            get
            { return m_stringLabel; }
            set
            {
                m_stringLabel = value;
            }
        }
        /// <summary>
        /// Image index
        /// </summary>
        public int ImageIndex { get { return imageIndex; } }

        /// <summary>
        /// Selected image index
        /// </summary>
        public int SelectedImageIndex { get { return selectedImageIndex; } }

        /// <summary>
        /// Domain element type id that the model represents
        /// </summary>
        public int DomainElementTypeId { get { return m_DomainElementTypeId; } }

        /// <summary>
        /// Identifier or index.
        /// </summary>
        public int Id { get { return m_Id; } }

        #endregion Properties

        #region Fields (5)

        /// <summary>
        /// Image index
        /// </summary>
        protected int imageIndex;

        /// <summary>
        /// Selected image index
        /// </summary>
        protected int selectedImageIndex;


        private int m_DomainElementTypeId;
        private string m_stringLabel;
        private int m_Id;
        #endregion Fields
    }
}
