namespace Bentley.Civil.MX.ModelFile
{
    public enum MXStringMaskValue
    {
        /// <summary>
        /// Zero means the string is not in the mask; nonzero values give how it takes part.
        /// </summary>
        eNotInMask = 0,			/**< none */
        eNormal = 1,					/**< normal */
        eAsPString = 2,				/**< object/string is "as-polygoned" */
        eLinkedString = 3,			/**< linked string */
    }
}
