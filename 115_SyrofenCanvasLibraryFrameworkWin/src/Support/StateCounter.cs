namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support
{
  /// <summary>
  /// A nesting count of a blocked state: blocked while above zero, so nested blocks release it only
  /// when the outermost one ends.
  /// </summary>
  internal class StateCounter
  {
    private int m_count;

    public void IncrementCounter()
    {
      m_count++;
    }

    public void DecrementCounter()
    {
      if (m_count > 0)
        m_count--;
    }

    public bool IsZero()
    {
      return m_count == 0;
    }
  }
}
