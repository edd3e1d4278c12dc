/*
 * A disconnected element manager that can also return its elements as an IList.
 */
using System.Collections;

namespace Syrofen.Framework.Manager
{
    public interface IObjectListManager : IDisconnectedElementManager
    {
        IList Elements();
    }
}
