using System.Windows.Forms;
using System.Windows.Threading;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.UI.Integration.Application
{
  /// <summary>
  /// The ribbon window's unhandled-exception handler: besides the WinForms and domain handlers of
  /// its base, it takes the exceptions that the WPF ribbon's dispatcher does not handle.
  /// </summary>
  public class WPFUnhandledExceptionHandlerModel : UnhandledExceptionHandlerModel
  {
    public WPFUnhandledExceptionHandlerModel(bool installHandlers, SyrofenLog log, IWin32Window owner, IApplicationDescription description)
      : base(installHandlers, log, owner, description)
    {
    }

    protected override void InstallHandlers()
    {
      base.InstallHandlers();
      Dispatcher.CurrentDispatcher.UnhandledException += Dispatcher_UnhandledException;
    }

    protected override void UninstallHandlers()
    {
      Dispatcher.CurrentDispatcher.UnhandledException -= Dispatcher_UnhandledException;
      base.UninstallHandlers();
    }

    private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
      e.Handled = true;
      HandleUnhandledException(e.Exception);
    }
  }
}
