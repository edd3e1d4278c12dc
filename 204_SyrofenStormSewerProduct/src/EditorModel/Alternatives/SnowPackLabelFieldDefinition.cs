/*
 * A climatology label column named "SnowPackLabel" whose default label is the localized
 * "SubcatchmentSurfaceType" text.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.EditorModel.Alternatives
{
    public class SnowPackLabelFieldDefinition : ClimatologyLabelFieldDefinition
    {
        public SnowPackLabelFieldDefinition( IEditorModel editorModel, string[] names)
            : base(editorModel,  names)
        {
        }

        protected override string DefaultLabel
        {
            get { return TextManager.Current["SubcatchmentSurfaceType"]; }
        }

        public override string Name
        {
            get
            {
                return "SnowPackLabel";
            }
        }
    }
}
