namespace Bentley.Civil.MX.ModelFile
{
  public partial class MXMaskFile
  {
    /// <summary>
    /// Frees the native mask table (on either disposal path).
    /// </summary>
    private unsafe void DisposeInternal ()
    {
      if (null != m_maskTable)
      {
        NativeMethods.Free (m_maskTable);
        m_maskTable = null;
      }
    }

    private void DestructorInternal ()
    {
      DisposeInternal ();
    }
  }
}
