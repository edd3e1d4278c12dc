/*
 * Exposes an HmIDCollection built from given IDs as an IHmIDDelayedCollection; the constructor
 * only calls the base constructor, and Dispose does nothing.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    /// <summary>
    /// Generic delayed ID collection.
    /// </summary>
    public class GenericHmIDDelayedCollection : HmIDCollection, IHmIDDelayedCollection
    {
        #region IHmIDDelayedCollection Members

        public void Dispose()
        {
        }

        #endregion

        public GenericHmIDDelayedCollection(HmIDCollection ids)
            : base(ids)
        {
        }
    }
}
