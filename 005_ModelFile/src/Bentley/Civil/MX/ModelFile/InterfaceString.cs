/*
 * Wraps a native interface-string record as a managed MXString, with points typed as
 * InterfaceStringPoint. CreateNew allocates and constructs the native record, and getArray
 * supplies typed point arrays. The accessors narrow the base point calls to this point type.
 */
using System;
using System.ComponentModel;

namespace Bentley.Civil.MX.ModelFile
{
  [Serializable]
  public sealed class InterfaceString : MXString
  {
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal unsafe InterfaceString(MXInterfaceString* stringTableRecord)
      : base((StringTableRecord*)stringTableRecord)
    {
    }

    #region serialization support

    // serialization support
    private InterfaceString(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      bool fSuccess = false;
      try
      {
        Deserialize(info, context);

        fSuccess = true;
      }
      finally
      {
        if (!fSuccess)
        {
          // if we haven't constructed it, we want to be sure to call dispose here.
          // in the non-exceptional case, the serialized-to object we create must call dispose.
          Dispose(true);
        }
      }
    }

    #endregion  serialization support

    public void SetPoint (int index, InterfaceStringPoint value)
    {
      base.SetPoint (index, value);
    }

    public InterfaceStringPoint GetPoint (int index)
    {
      // The as cast yields null, rather than throwing, when the point at index is not an
      // InterfaceStringPoint.
      return base.GetPoint (index) as InterfaceStringPoint;
    }

    public InterfaceStringPoint this[int index]
    {
      get { return base.GetPoint (index) as InterfaceStringPoint; }
    }

    #region Interface override

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed override unsafe StringTableRecord* CreateNew()
    {
      // The block is sized to the native struct, and a failed allocation returns null without
      // calling the native constructor.
      MXInterfaceString* stringTableRecord = (MXInterfaceString*)NativeMethods.Malloc(unchecked((uint)sizeof(MXInterfaceString)));
      try
      {
        if (null != stringTableRecord)
          return (StringTableRecord*)NativeMethods.mx_InterfaceString_construct_P_MXInterfaceString(stringTableRecord);
        else
          return null;
      }
      catch
      {
        // Freeing here before rethrowing means a constructor failure does not leak the raw block.
        NativeMethods.Free(stringTableRecord);
        throw;
      }
    }

    internal sealed override StringPoint[] getArray (int numPoints)
    {
      // Storing any other StringPoint subtype in this array throws ArrayTypeMismatchException,
      // because arrays are covariant.
      return new InterfaceStringPoint[numPoints];
    }

    #endregion
  }
}
