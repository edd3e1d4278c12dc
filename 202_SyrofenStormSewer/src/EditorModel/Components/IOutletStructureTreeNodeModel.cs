#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Library;

#endregion

namespace Syrofen.StormSewer.EditorModel.Components
{
    /// <summary>
    /// Structure tree node model that adds a read-write Guid property typed as string rather than
    /// System.Guid. Any format check or parsing of that text therefore falls to the implementation
    /// or to the caller.
    /// </summary>
    public interface IOutletStructureTreeNodeModel : IStructureTreeNodeModel
    {
        string Guid
        {
            get;
            set;
        }
    }
}
