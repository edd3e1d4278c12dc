/*
 * A leaf node for one graph whose label reads from and writes to the GraphElement's Label. A null
 * or empty label is replaced with "stub" at construction. It reports no children. The base class
 * treats it as the only openable node type and refuses new items under it.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    public class GraphTreeNodeModel : GraphTreeNodeModelBase
    {
        public GraphTreeNodeModel(GraphTreeNodeType atype, object aidentifier, TreeNodeModelBaseEx aparent, GraphElementManager manager, GraphElement el, bool foldersOnly)
            : base(atype, aidentifier, aparent, manager, el, foldersOnly)
        {
            if ((el.Label == null) || (el.Label == "")) {
                Label = "stub";
            }
        }
        #region TreeNodeModelBase Abstract Interface
        /// <summary>
        /// Returns null rather than an empty array, unlike the base, so callers should test
        /// HasChildren first.
        /// </summary>
        public override TreeNodeModelBaseEx[] GetChildren() {
            return null;
        }
        /// <summary>
        /// Overridden so the base's HasChildren, which calls GetChildren and reads Length, is never
        /// reached on the null result.
        /// </summary>
        public override bool HasChildren {
            get {
                return false;
            }
        }
        #endregion
        #region Public Properties
        public override int ImageIndex {
            get {
                return 1;
            }
        }
        public override string Label {
            get {
                return GraphElement.Label;
            }
            set {
                GraphElement.Label = value;
            }
        }
        #endregion
    }
}
