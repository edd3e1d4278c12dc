/*
 * Field names for a named view: its label and the X and Y of the upper right and lower left
 * corners, which bound the view.
 */
namespace Syrofen.Framework.Manager
{
    public struct NamedViewElementFieldNames
    {
        public const string LabelField = "Label";
        public const string UpperRightXField = "UpperRightX";
        public const string LowerLeftXField = "LowerLeftX";
        public const string UpperRightYField = "UpperRightY";
        public const string LowerLeftYField = "LowerLeftY";
    }
}
