namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies possible project sizes.
    /// </summary>
    public enum ProjectSize
    {
        /// <summary>
        /// Unknown size of model.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Model size is tiny.
        /// </summary>
        Tiny = 1,

        /// <summary>
        /// Model size is small.
        /// </summary>
        Small = 2,

        /// <summary>
        /// Model size is medium.
        /// </summary>
        Medium = 3,

        /// <summary>
        /// Model size is large.
        /// </summary>
        Large = 4,

        /// <summary>
        /// Model size is huge.
        /// </summary>
        Huge = 5,

        // Another name a caller uses for the member above.
        ExtraLarge = Huge, V500 = Small, UserDataExtensions = 6,
        // Other names the drawing domain (142) uses.
        VerySmall = Tiny, UltraLarge = Huge,
        Massive = 7,
        // A registry with no model behind it (the drawing window's modeless collection forms, 141).
        Empty = 8,
    }
}
