/*
 * Lets a ribbon element expose the ribbon command it is linked to.
 */
namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonLinkedUIElement
    {
        IRibbonUICommand LinkedRibbonUICommand { get; }
    }
}   // Syrofen.Framework.UI.Integration
