/*
 * Handler signature for the event that follows an import.
 */
namespace Syrofen.Framework.Support
{
    public delegate void AfterImportEventHandler(object sender, AfterImportEventArgs e);
}
