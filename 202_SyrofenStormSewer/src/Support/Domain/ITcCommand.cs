#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion Comments

#region Using Directives

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;



using Syrofen.Support.Units;

#endregion Using Directives

namespace Syrofen.StormSewer.Support.Domain
{
    /// <summary>
    /// Single operation that adds a Tc entry for the given method type and returns an int. It names
    /// TcMethodTypeEnum fully qualified from Syrofen.Domain.StormSewer.
    /// </summary>
    public interface ITcCommand
     {
        int AddTc(Syrofen.Domain.StormSewer.TcMethodTypeEnum tcMethod);
    }
}
