namespace Syrofen.Framework.UI.Integration
{
  /// <summary>
  /// Holds a size and style pair that client code checks.
  /// </summary>
  public class RibbonButtonStyleInfo
  {
    // constructors
    /// <summary>Simple constructor which sets up a couple of settings that bear checking in client code.(summary)</summary>
    public RibbonButtonStyleInfo( ButtonSize buttonSize, ButtonStyle buttonStyle )
    {
      this.ButtonSize = buttonSize;
      this.ButtonStyle = buttonStyle;
    }

    // public properties
    public ButtonSize ButtonSize { get; private set; }
    public ButtonStyle ButtonStyle { get; private set; }
  }
}
