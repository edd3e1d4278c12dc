/*
 * Wraps a native feedback buffer. It writes the buffer out through a fuller overload, releases it
 * while resetting the entry count, and maps a feedback type to the number of floats it uses.
 */
using System;
using System.Drawing;

using Syrofen.GraphicsLibrary;

namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// Summary description for Feedback.
	/// </summary>
	internal partial class Feedback : IFeedback
	{
		#region Class Data

    private unsafe CFeedback* m_feedback;
    /// <summary>
    /// Reset to 0 whenever the native buffer is released.
    /// </summary>
    private int m_numEntries;
    #endregion // Class Data


    #region Methods

    public virtual void WriteFeedbackBuffer(string fileName, IntPtr hDC, FeedbackType type)
    {
      // Delegates with 1.0, 1.0 and Rectangle.Empty for the extra arguments of the fuller
      // overload.
      WriteFeedbackBuffer(fileName, hDC, type, 1.0, 1.0, Rectangle.Empty);
    }

    public virtual unsafe void ReleaseFeedbackBuffer()
    {
      // Native release comes first, then the count is cleared so it matches the now-empty buffer.
      Module1.ReleaseFeedbackBuffer(m_feedback);
      m_numEntries = 0;
    }

    /// <summary>
    /// Switches on the type's raw value; for example, 0x0602 gives 7. Any value not listed falls
    /// through to 0.
    /// </summary>
    public virtual int NumberOfFloatsInType(FeedbackType type)
    {
      int numFloats = 0;

      switch ((uint) type)
      {
        case 0x0600:  numFloats = 2;  break;
        case 0x0601:  numFloats = 3;  break;
        case 0x0602:  numFloats = 7;  break;
        case 0x0603:  numFloats = 11; break;
        case 0x0604:  numFloats = 12; break;
      }

      return numFloats;
    }
    #endregion // Methods

    #region Disposal

    /// <summary>
    /// Only suppresses finalization; it does not release the feedback buffer.
    /// </summary>
    public void DisposeFeedback()
    {
      GC.SuppressFinalize(this);
    }
    #endregion // #Disposal

  }
}
