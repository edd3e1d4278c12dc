namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Element type ids that ask a domain data set for a manager by the way its elements are
    /// read rather than by one element type.
    /// </summary>
    public static class DomainDataAccessOptions
    {
        /// <summary>
        /// Element type 0 is no one element type: a manager for it reads the elements it is given
        /// by their ids, whatever their type (the element results list reads its label field
        /// under type 0 too).
        /// </summary>
        public const int ElementsByIdOption = 0;
    }
}
