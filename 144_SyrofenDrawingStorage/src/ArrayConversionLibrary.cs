namespace Syrofen.DrawingStorage
{
    /// <summary>
    /// Library to solve compiling issues regarding converted array types returns to array of standard types.
    /// </summary>
    public class ArrayConversionLibrary
    {
        /// <summary>
        /// Hide the public constuctor
        /// </summary>
        private ArrayConversionLibrary() {}
    }
}
