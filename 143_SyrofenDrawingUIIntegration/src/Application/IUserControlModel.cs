namespace Syrofen.Drawing.UI.Integration.Application
{
    /// <summary>
    /// The model of a ribbon's WPF user control (a backstage page's model), as the backstage
    /// commands hold it before handing it to the page.
    /// </summary>
    public interface IUserControlModel
    {
    }
}
