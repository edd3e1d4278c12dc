/*
 * Ribbon element that adds a button size and a button style.
 */
namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonUIButton : IRibbonUIElement
    {
        ButtonSize ButtonSize { get; set; }
        ButtonStyle ButtonStyle { get; set; }
    }
}
