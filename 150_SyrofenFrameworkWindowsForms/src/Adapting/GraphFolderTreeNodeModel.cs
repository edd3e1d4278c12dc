/*
 * A tree node for a graph folder whose label is read from and written to the underlying
 * GraphElement. When the element's label is null or empty, the constructor gives it a generated
 * name. That name is the localized prefix followed by the smallest integer, starting at 1, that is
 * not already used as a label in the manager's element list.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using System.Collections;
using Syrofen.Framework.Adapting;
using System.Globalization;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    public class GraphFolderTreeNodeModel : GraphTreeNodeModelBase
    {
        public GraphFolderTreeNodeModel(GraphTreeNodeType atype, object aidentifier, TreeNodeModelBaseEx aparent, GraphElementManager manager, GraphElement el, bool foldersOnly)
            :base(atype,aidentifier,aparent,manager, el, foldersOnly)
        {
            // Setting Label writes through to the GraphElement, so the generated name changes the
            // element itself as well as the display.
            if ((el.Label == null) || (el.Label == "")) {
                Label = CalcNextUntitledName(TextManager.Current["GraphFolderNodeLabelPrefix"]);
            }
        }
        /// <summary>
        /// Scans indices 0 through the manager's Count minus one of the given list and reports
        /// whether any GraphElement label equals aName exactly.
        /// </summary>
        private bool DoesNameExist(string aName, IList aelements) {
            int idxLoop = 0;
            bool isdupName = false;
            for (int count = this.GraphElementManager.Count; idxLoop < count; idxLoop++) {
                if (((GraphElement)aelements[idxLoop]).Label == aName) {
                    isdupName = true;
                }
            }
            return isdupName;
        }
        /// <summary>
        /// Numbers use the invariant culture, so the suffix is formatted the same way under every
        /// locale.
        /// </summary>
        private string CalcNextUntitledName(string astringStartName) {
            int intStartNum = 1;
            string name = astringStartName + intStartNum.ToString(CultureInfo.InvariantCulture);
            IList elements = this.GraphElementManager.Elements();
            // Worked example: with prefix P and labels P1 and P2 taken, P1 and P2 are rejected and
            // P3 is returned.
            while (DoesNameExist(name, elements)) {
                name = astringStartName + (++intStartNum).ToString(CultureInfo.InvariantCulture);
            }
            return name;
        }
        #region Public Properties
        public override int ImageIndex {
            get {            
                return 0;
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
