/*
 * Extends ICommandItem with a read-only integer Position, which callers can read but cannot change
 * through this interface.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.Domain;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.Forms;

namespace Syrofen.StormSewer.Support.Domain
{
   public interface ITcCommandItem : ICommandItem
   {
      int Position
      {
         get;
      }
   }
}
