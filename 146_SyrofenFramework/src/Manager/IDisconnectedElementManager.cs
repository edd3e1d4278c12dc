/*
 * A list manager that adds elements from argument arrays, reports its element type and commits
 * changes, returning an Int32.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public interface IDisconnectedElementManager : IListManager
    {
        Object Add(Object[] aarrayArgs);
        Type ElementType { get; }
        Int32 Commit();
    }
}
