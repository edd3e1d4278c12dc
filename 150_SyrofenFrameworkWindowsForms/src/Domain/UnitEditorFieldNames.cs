/*
 * Field keys and UnitElement property names for the unit editor; each pair uses the same string.
 */
namespace Syrofen.Framework.Windows.Forms.Domain
{
    public static class UnitEditorFieldNames
    {
        public static string UnitLabelFieldName = "UnitLabel";

        public static string UnitNameFieldName = "UnitName";

        public static string UnitLabel = "UnitLabel";

        public static string UnitName = "UnitName";
    }
}
