/*
 * Handler signature for the event that comes before an import.
 */
namespace Syrofen.Framework.Support
{
    public delegate void BeforeImportEventHandler(object sender, BeforeImportEventArgs e);
}
