using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using System.Data;

namespace Syrofen.Framework.Manager
{
  /// <summary>
  /// NullElementManager
  /// </summary>
  public class NullElementManager : IDisconnectedElementManager, IListManager, IObjectListManager, IDataTableManager
  {
    /// <summary>
    /// Default constructor
    /// </summary>
    public
    NullElementManager()
    {
    }

    /// <summary>
    /// Add
    /// </summary>
    public
    int Add()
    {
      // This list is always empty and cannot grow. Adding, inserting and deleting throw instead of
      // doing nothing.
      throw new System.InvalidOperationException();
    }

    /// <summary>
    /// Add
    /// </summary>
    public
    object Add(object[] aarrayArgs)
    {
      throw new System.InvalidOperationException();
    }

    /// <summary>
    /// Commit
    /// </summary>
    public
    int Commit()
    {
      // Nothing can change, so there is never anything to commit.
      return 0;
    }

    /// <summary>
    /// Count
    /// </summary>
    public
    int Count
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// DataTable
    /// </summary>
    public
    System.Data.DataTable DataTable
    {
      // Each read gives a new empty table, so rows added to one are never seen by the next read.
      get
      {
        return new System.Data.DataTable();
      }
    }

    /// <summary>
    /// Delete
    /// </summary>
    /// <param name="aiIndex"></param>
    public
    void Delete(int aiIndex)
    {
      throw new System.InvalidOperationException();
    }

    /// <summary>
    /// Elements
    /// </summary>
    /// <returns></returns>
    public
    System.Collections.IList Elements()
    {
      // A new list each time; adding to it has no effect on this manager.
      return new System.Collections.ArrayList();
    }

    /// <summary>
    /// ElementType
    /// </summary>
    public
    System.Type ElementType
    {
      get
      {
        // Callers must handle a null element type.
        return null;
      }
    }

    /// <summary>
    /// SupportedFields
    /// </summary>
    /// <returns></returns>
    public
    FieldCollection SupportedFields()
    {
      return new FieldCollection();
    }

    /// <summary>
    /// Requery
    /// </summary>
    public void ReQuery()
    {
    }

  }
}
