using System;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Adapting
{
    /// <summary>
    /// Event data for a background layer change. Handlers can report failure through Successful, so
    /// the raiser must read it back after the event has run.
    /// </summary>
    public class BackgroundLayerChangedEventArgs : EventArgs
    {
      //---[ BackgroundLayerDefinition Property ]------------------------------
      public IBackgroundLayerDefinitionData BackgroundLayerDefinition
      {
        get { return m_backgroundLayer; }
      }

      //---[ Successful Flag Property ]---------------------------------------
      /// <summary>
      /// This can be set to false if the operation fails. In the case of a 
      /// delete event the operation will fail if the background layer or 
      /// file is in use.
      /// </summary>
      public bool Successful
      {
        get { return m_boolSuccessful; }
        set { m_boolSuccessful = value;} 
      }

      //---[ Constructor ]----------------------------------------------------
      public BackgroundLayerChangedEventArgs(
        IBackgroundLayerDefinitionData backgroundLayer)
      {
        m_backgroundLayer = backgroundLayer;
      }

      #region Attributes

      private IBackgroundLayerDefinitionData m_backgroundLayer;
      /// <summary>
      /// Starts true, so a handler that does nothing leaves the operation counted as successful.
      /// </summary>
      private bool m_boolSuccessful      = true;

      #endregion
    }
}
