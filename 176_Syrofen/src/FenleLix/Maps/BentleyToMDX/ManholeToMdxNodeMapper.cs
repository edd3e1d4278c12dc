/*
 * Adds manhole-specific fields to the shared node mapping: size fields chosen by the structure
 * type, headloss only for the standard method, and a 0/1 connection flag taken from the bolted
 * flag.
 */
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.BentleyToMDX
{
    public class ManholeToMdxNodeMapper : NodeToMdxNodeMapper
    {
        public ManholeToMdxNodeMapper(FenleLixExportValidationManager validator)
            : base(validator)
        {
        }

        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();
            AddConditionalFieldMap("CircularStructureType_Diameter", "Diameter", this.IsCircular, MapperHelperFunctions.DoubleToInt);
            // Box manholes send their length to Diameter and also write Width; circular ones write
            // no Width, and the reverse mapper reads a Width of 0 as circular.
            AddConditionalFieldMap("BoxStructureType_Length", "Diameter", this.IsBox, MapperHelperFunctions.DoubleToInt);
            AddConditionalFieldMap("BoxStructureType_Width", "Width", this.IsBox, MapperHelperFunctions.DoubleToInt);
            AddConditionalFieldMap("StandardType_StandardHeadlossCoefficient", "Headloss", this.IsStandardHeadloss);
            // True becomes 1 and false becomes 0.
            AddFieldMap("Physical_IsBolted", "Connection", isBolted => ((bool)isBolted ? 1 : 0));
        }

        private bool IsCircular(ISchemaElement source)
        {
            return (Syrofen.Domain.StormSewer.GravityStructureType)source.GetValue("GravityStructureType")
            == Syrofen.Domain.StormSewer.GravityStructureType.Circular;
        }
        private bool IsBox(ISchemaElement source)
        {
            // Any structure type other than Circular counts as box.
            return !IsCircular(source);
        }
        private bool IsStandardHeadloss(ISchemaElement source)
        {
            return (Syrofen.Domain.StormSewer.HeadlossMethodType)source.GetValue("HeadlossMethod") == Syrofen.Domain.StormSewer.HeadlossMethodType.Standard;
        }
    }
}
