/*
 * Exposes an ID collection as an IHmIDDelayedCollection: both constructors pass straight to
 * HmIDCollection, and Dispose is empty, so disposing changes nothing.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    /// <summary>
    /// Generic delayed ID collection.
    /// </summary>
    public class GenericDelayedHmIDCollection : HmIDCollection, IHmIDDelayedCollection
    {
        public GenericDelayedHmIDCollection(int capacity)
            : base(capacity)
        {
        }

        public GenericDelayedHmIDCollection(HmIDCollection col)
            : base(col)
        {
        }

        #region IHmIDDelayedCollection Members

        public void Dispose()
        {
        }

        #endregion
    }
}
