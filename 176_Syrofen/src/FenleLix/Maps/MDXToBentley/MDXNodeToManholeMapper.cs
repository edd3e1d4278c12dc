/*
 * Builds a Bentley Manhole from an MDX node. To the inherited node fields it adds a fixed standard
 * headloss method, the headloss coefficient, and size fields chosen by the node's Width.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    /// <summary>
    /// MDX Manhole to Bentley Node
    /// </summary>
    public class MDXNodeToManholeMapper : MDXNodeToNodeMapper
    {
        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();

            AddSetter("HeadlossMethod", HeadlossMethodType.Standard);
            AddFieldMap("Headloss", "StandardType_StandardHeadlossCoefficient");
            // A Width of 0 gives structure type 0 and any other width gives 1, matching
            // IsCircular.
            AddFieldMap("Width", "GravityStructureType", widthVal => ((int)widthVal == 0 ? 0 : 1));
            AddConditionalFieldMap("Diameter", "CircularStructureType_Diameter", IsCircular, MapperHelperFunctions.IntToDouble);
            // For box manholes, Diameter becomes the box length and Width the box width, the
            // inverse of ManholeToMdxNodeMapper.
            AddConditionalFieldMap("Diameter", "BoxStructureType_Length", IsBox, MapperHelperFunctions.IntToDouble);
            AddConditionalFieldMap("Width", "BoxStructureType_Width", IsBox, MapperHelperFunctions.IntToDouble);
        }

        private bool IsBox(ISchemaElement sourceElement)
        {
            return !IsCircular(sourceElement);
        }

        private bool IsCircular(ISchemaElement sourceElement)
        {
            return (int)sourceElement.GetValue("Width") == 0;
        }

        protected override ISchemaElement GetNewTarget()
        {
            return new Manhole();
        }
    }
}
