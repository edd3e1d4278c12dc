/*
 * Event data for the start of a load step: a description that begins as an empty string rather
 * than null, and a Cancel flag that starts false and that handlers may set.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
  public class EngineLoadStepStartedEventArgs : EventArgs
  {
    #region private vars
    private string m_description;
    private bool m_cancel;
    #endregion

    #region Constructor
    public EngineLoadStepStartedEventArgs()
    {
      m_description = string.Empty;
      m_cancel = false;
    }
    #endregion

    #region Public Methods
    #region Properties
    public string Description
    {
      get { return m_description; }
      set { m_description = value; }
    }

    public bool Cancel
    {
      get { return m_cancel; }
      set { m_cancel = value; }
    }
    #endregion
    #endregion
  }
}
