#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Library;
#endregion

namespace Syrofen.StormSewer.EditorModel.Components
{
   /// <summary>
   /// Names the two node kinds of a composite outlet structure tree, with CompositeStructure as 0
   /// and Structure as 1. It also defines a tree node model for the composite level. That model
   /// extends the structure node contract with an integer CompositeOutletStructureID and read-only
   /// access to a numeric presentation manager and a domain application model. Every added member
   /// is a getter, so none of them can be reassigned through this interface.
   /// </summary>
   public enum CompositeOutletStructureNodeType
   {
      CompositeStructure,
      Structure,
   }

    public interface ICompositeOutletStructureTreeNodeModel : IStructureTreeNodeModel
    {
        int CompositeOutletStructureID
        {
            get;
        }
        Framework.Manager.NumericPresentationManager NumericPresentationManager
        {
            get;
        }
        IDomainApplicationModel DomainApplicationModel
        {
            get;
        }
    }
}
