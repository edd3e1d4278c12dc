namespace Syrofen.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// Used to provide direction information when selecting
    /// a new wizard page in wizard form.
    /// </summary>
    public enum DirectionType
    {
        /// <summary>
        /// Indicates forward move - caused by pushing OK or next buttons.
        /// </summary>
        Next,

        /// <summary>
        /// Indicates "back" move - caused by pushing back button.
        /// </summary>
        Back,

        /// <summary>
        /// Indicates finish move - case by pushing finished button.
        /// </summary>
        Finish,
    }
    
}
