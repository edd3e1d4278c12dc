#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.ScenarioComparison.Support;

#endregion

namespace Syrofen.StormSewer.EditorModel.Components
{
    /// <summary>
    /// Contract for a node in a structure tree. It combines capability queries for adding, editing,
    /// relabelling and removing, child and path navigation, and a settable Parent, so a caller can
    /// walk the tree both ways. It also adds operations to add a child, remove the element and
    /// commit. Beyond that, it exposes a settable label, expanded state and outlet structure
    /// collection manager, a property grid model lookup by an untyped id, and an outlet id check on
    /// text.
    /// </summary>
    public interface IStructureTreeNodeModel : ITreeNodeModel
    {
        bool AllowNew();

        bool AllowEdit();

        bool AllowLabelEdit();

        bool AllowRemove();

        bool HasChildren();

        ITreeNodeModel[] GetChildTreeNodeModels();

        ITreeNodeModel[] GetNodeModelPathBasic();

        /// <summary>
        /// Takes the kind of the new node as a plain int, so the compiler does not restrict which
        /// values callers pass.
        /// </summary>
        ITreeNodeModel Add(int type);

        void RemoveElement();

        void Commit();

        string Label
        {
            get;
            set;
        }

        IStructureTreeNodeModel Parent
        {
            get;
            set;
        }

        ICollectionFieldListManager OutletStructureCollection
        {
            get ;
            set;           
        }

        IPropertyGridEditorModel PropertyGridEditorModelFor(object id);

        bool Expanded
        {
            get;
            set;
        }
         /// <summary>
        /// Provides whether the Structure ID is valid.
        /// </summary>
        /// <param name="value">Structure ID you want to check to see if it's valid</param>
        /// <returns>True if the id under test is valid, False otherwise.</returns>
        bool IsValidOutletID(string value);
   }
}
