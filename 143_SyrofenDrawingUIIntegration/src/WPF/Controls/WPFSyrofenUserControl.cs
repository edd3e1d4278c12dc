using System.Windows.Controls;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.UI.Integration.WPF.Controls
{
  /// <summary>
  /// The WPF user control of a container control model, as 150's WinForms SyrofenUserControl is:
  /// LoadUserControl attaches the model and runs the Initialize steps (events, then text);
  /// UnloadUserControl detaches it.
  /// </summary>
  public class WPFSyrofenUserControl : UserControl
  {
    public virtual void LoadUserControl(SyrofenContainerControlModel userControlModel)
    {
      if (UserControlModel != null)
      {
        DisposeEvents();
      }
      UserControlModel = userControlModel;
      if (UserControlModel != null)
      {
        InitializeEvents();
        InitializeText();
      }
    }

    public virtual void UnloadUserControl()
    {
      if (UserControlModel == null)
      {
        return;
      }
      DisposeEvents();
      UserControlModel = null;
    }

    public SyrofenContainerControlModel UserControlModel { get; private set; }

    protected virtual void InitializeEvents()
    {
    }

    protected virtual void InitializeText()
    {
    }

    protected virtual void DisposeEvents()
    {
    }
  }
}
