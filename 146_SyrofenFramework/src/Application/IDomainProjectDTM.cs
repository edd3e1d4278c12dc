/*
 * Exposes a non-generic IDictionary of cached DTM entries.
 */
using System.Collections;

namespace Syrofen.Framework.Application
{
    public interface IDomainProjectDTM
    {
        #region Properties
        IDictionary CachedDtmMap { get; }
        #endregion
    }
}
