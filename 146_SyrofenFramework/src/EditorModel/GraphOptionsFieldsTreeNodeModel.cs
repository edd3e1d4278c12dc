namespace Syrofen.Framework.EditorModel
{
    using System;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Support.Support;

    /// <summary>
    /// Field node whose Visible property actually stores the assigned value. The name argument is
    /// accepted by the constructor but not kept.
    /// </summary>
    public class GraphOptionsFieldsTreeNodeModel : GraphOptionsTreeNodeModel
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="atype">Enumerated Value which holds the Type of Field being displayed</param>
        /// <param name="aidentifier">the key identifier of the Field</param>
        public GraphOptionsFieldsTreeNodeModel(int atype, object aidentifier, string name, string label, ITreeNodeModel parentTreeNode)
            : base(atype, aidentifier, label, parentTreeNode)
        {
        }

        /// <summary>
        /// Starts as false, from the base field, until it is set.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                m_Visible = value;
            }
        }
    }
}
