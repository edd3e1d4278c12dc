/*
 * Defines the string keys for annotation-table properties as constants, so every user spells each
 * key the same way; each value equals its constant's name.
 */
namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasAnnotationTableProperty
    {
        public const string IsAnnotationTableVisible = "IsAnnotationTableVisible";
        public const string Label = "Label";
        public const string IsVisible = "IsVisible";
        public const string TableFieldDescriptors = "TableFieldDescriptors";
        public const string IsVertical = "IsVertical";
        public const string RowHeightFactor = "RowHeightFactor";
        public const string AnnotationTableFieldDescriptorType = "AnnotationTableFieldDescriptorType";
    }
}
