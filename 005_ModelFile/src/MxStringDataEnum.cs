using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Geometry;
using Bentley.Civil.MX.ModelFile;

#region private support

// class to support IEnumerator for string points
internal partial class StringEnumerator : IEnumerator<MXString>
{
  unsafe private StringTableIterator* _iterator;
  private bool _reset;
  /// <summary>
  /// Takes the native iterator; _reset makes the first MoveNext call first() instead of next().
  /// </summary>
  unsafe public StringEnumerator (StringTableIterator* iterator)
  { _iterator = iterator; _reset = true; }

  #region IDisposable Members

  unsafe private void Dispose_managed ()
  {
    // Nulling after delete makes repeated disposal harmless.
    if (null != _iterator)
    {
      // free the unmanaged iterator.
      NativeMethods.delete (_iterator);
      _iterator = null;
    }
  }

  unsafe private void Finalize_unmanaged ()
  {
    // dispose of unmanaged iterator resources
    if (null != _iterator)
    {
      NativeMethods.delete (_iterator);  // free the unmanaged iterator
      _iterator = null;
    }
    GC.SuppressFinalize (this);     // can't be finalized twice
  }
  #endregion

  #region IEnumerator Members

  object System.Collections.IEnumerator.Current
  {
    get { return Current; }
  }

  [return: MarshalAs (UnmanagedType.U1)]
  public virtual unsafe bool MoveNext ()
  {
    // Sets the enumerator to the next element of the collection
    if (_reset)
    {
      // The first call positions on the first record; later calls advance.
      NativeMethods.MXStringTableIterator_first_V_MXStringTableIterator (_iterator);
      _reset = false;
    }
    else
    {
      NativeMethods.MXStringTableIterator_next_V_MXStringTableIterator (_iterator);
    }

    bool isValid;

    // The iterator signals "done" with a nonzero value, so zero means the current position is
    // valid.
    isValid = NativeMethods.MXStringTableIterator_isDone_C_MXStringTableIterator (_iterator) == 0;
    return isValid;
  }

  /// <summary>
  /// Only sets a flag; the native iterator is repositioned on the next MoveNext.
  /// </summary>
  public virtual void Reset ()
  {
    // sets the enumerator to its initial position
    _reset = true;
  }

  protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Dispose_managed();
    }
    else
    {
      Finalize_unmanaged ();
    }
  }

  public void Dispose ()
  {
    Dispose (true);
    GC.SuppressFinalize (this);
  }
  #endregion
}

/// <summary>
/// StringEnum support for the old IEnumerator interface..
/// </summary>
internal class StringEnum : IEnumerator
{
  /// <summary>
  /// Index into the string's points; it becomes zero on the first MoveNext.
  /// </summary>
  int Count = 0;
  bool _reset = true;
  MXString _list;

  public StringEnum (MXString list)
  {
    _list = list;
    _reset = true;
  }

  // Properties
  #region IEnumerator Members

  virtual public object Current
  {
    // Reads the point at the current index each time.
    get { return _list.GetPoint (Count); }
  }

  // Methods
  [return: MarshalAs (UnmanagedType.U1)]
  virtual public bool MoveNext ()
  {
    if (_reset)
    {
      _reset = false;
      Count = 0;
    }
    else
    {
      Count++;
    }

    // The point count is read on every step, so points added or removed during enumeration change
    // where it stops.
    int numPoints = _list.NumPoints;
    // For an empty string the first MoveNext returns false.
    bool retVal = Count < numPoints;
    return retVal;
  }

  virtual public void Reset ()
  {
    _reset = true;
  }

  #endregion
}
#endregion
