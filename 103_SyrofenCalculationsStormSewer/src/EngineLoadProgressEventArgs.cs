/*
 * Carries a progress value, an EPS time and a cancel flag as plain settable properties for
 * load-progress events; progress starts at 0, the flag at false and the time at 0.0 until a sender
 * sets them.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
  public class EngineLoadProgressEventArgs : EventArgs
  {
    #region private vars
    private int m_progress;
    private bool m_isCanceled;
    private double m_doubleEPSTime;
    #endregion

    #region Constructor
    public EngineLoadProgressEventArgs()
    {
      m_progress = 0;
    }
    #endregion

    #region Public Methods
    #region Properties

    public int Progress
    {
      get { return m_progress; }
      set { m_progress = value; }
    }

    public double EPSTime
    {
      get { return m_doubleEPSTime; }
      set { m_doubleEPSTime = value; }
    }

    public bool IsCanceled
    {
      get { return m_isCanceled; }
      set { m_isCanceled = value; }
    }
    #endregion
    #endregion
  }
}
