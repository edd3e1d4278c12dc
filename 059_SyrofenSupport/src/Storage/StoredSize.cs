/*
 * Gives the byte counts of values in their binary stored form, so sizes can be known without
 * writing. The private constructor leaves the class as a holder of static members only.
 */
using System;
using System.IO;


namespace Syrofen.Support.Storage
{
  public class StoredSize
  {
    private StoredSize()
    {
    }

    static public int OfBoolean
    {
      get { return (sizeof(byte)); }
    }

    static public int OfDouble
    {
      get { return (sizeof(double)); }
    }

    static public int OfGuid
    {
      get { return System.Runtime.InteropServices.Marshal.SizeOf(typeof(Guid)); }
    }

    static public int OfInt
    {
      get { return (sizeof(int)); }
    }

    static public int OfLong
    {
      get { return (sizeof(long)); }
    }

    static public int OfUint
    {
      get { return (sizeof(uint)); }
    }

    static public int OfVersion
    {
      // The count covers four ints, 4 × 4 = 16 bytes.
      get { return (4 * OfInt); }
    }

    static public int OfFloat
    {
      get { return sizeof(float); }
    }

    static public int OfString(string astring)
    {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      // BinaryWriter writes a 7-bit encoded length prefix before the UTF-8 bytes. "abc" measures 1
      // + 3 = 4 bytes, and a 200-character ASCII string measures 2 + 200 = 202.
      writer.Write(astring);
      writer.Flush();
      int length = (int)stream.Length;
      writer.Close();
      return length;
    }
  }
}
