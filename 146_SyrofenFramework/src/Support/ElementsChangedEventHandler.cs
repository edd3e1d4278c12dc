/*
 * Handler signature for element change notices.
 */
namespace Syrofen.Framework.Support
{
    public delegate void ElementsChangeHandler(object sender, ElementsChangedEventArgs e);
}
