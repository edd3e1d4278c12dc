namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Represents the method that will handle the ItemsChanged event raised when an items added,
    /// removed, or changed.
    /// </summary>
    public delegate void ItemsChangedEventHandler(object aobject, ItemsChangedEventArgs e);
}
