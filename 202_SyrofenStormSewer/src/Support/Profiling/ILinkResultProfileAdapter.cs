#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.Domain;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
   /// <summary>
   /// Single lookup that returns a flow field for a domain element manager. The manager is passed
   /// on each call, so one adapter can serve several managers.
   /// </summary>
   public interface ILinkResultProfileAdapter
   {
      IUnitizedField GetFlowField(IDomainElementManager manager);
   }
}
