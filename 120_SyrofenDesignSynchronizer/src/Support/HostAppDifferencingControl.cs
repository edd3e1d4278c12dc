using Bentley.DesignSync.Interfaces;

namespace Syrofen.DesignSynchronizer.Support
{
  public class HostAppDifferencingControl : IHostAppDifferencingControl
  {

    public HostAppDifferencingControl()
    {
      // Each instance builds its own settings object, so settings are not shared between controls.
      ApplicationSettings = new Bentley.DesignSync.ApplicationSettings();
    }

    /// <summary>
    /// Callback to the host application for storing and retrieving persistent data
    /// to the host application settings store.
    /// </summary>
    public override IApplicationSettings<string, object> Settings
    {
      get { return ApplicationSettings; }
    }

    private IApplicationSettings<string, object> ApplicationSettings { get; set; }
  }
}
