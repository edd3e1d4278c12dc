namespace Syrofen.Drawing.Control
{
    /// <summary>
    /// A class may raise a TitleUpdatedRequestevent when it thinks the title of
    /// a particular report should or needs to be update.
    /// </summary>
    public delegate void TitleUpdateRequestedEventHandler( object sender, TitleUpdateRequestedEventArgs e );
}
