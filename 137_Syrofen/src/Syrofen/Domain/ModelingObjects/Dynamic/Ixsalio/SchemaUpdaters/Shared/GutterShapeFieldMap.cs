/*
 * Derives a gutter shape code from a catalog inlet ID. The ID is used as an element ID into the
 * inlet type field; OnGrade gives 1, and any other type or a null source gives 0.
 * SetInletTypeField must be called before any value is mapped.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
    public class GutterShapeFieldMap : DynamicAlternatorFieldMap
    {
        private IField _InletTypeField;

        public GutterShapeFieldMap()
            : base("CatalogInletType_InletID", "GutterShape") { }

        public void SetInletTypeField(IField inletTypeField)
        {
            _InletTypeField = inletTypeField;
        }

        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            int shapeType = 0;
            if (sourceVal != null)
            {
                InletLocation inletType = (InletLocation)_InletTypeField.GetValue((int)sourceVal);
                if (inletType == InletLocation.OnGrade)
                {
                    shapeType = 1;
                }
            }
            base.SetValue(shapeType, fromElementID, toElementID, toField, altID);
        }
    }
}
