/*
 * A manager that creates an element from arguments at a given position.
 */
using System;

namespace Syrofen.Framework.Manager
{
    public interface IOrderedListManager
    {
        Object Insert(Int32 position, Object[] args);
    }
}
