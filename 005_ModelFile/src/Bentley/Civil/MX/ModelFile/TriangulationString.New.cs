namespace Bentley.Civil.MX.ModelFile
{
    public sealed partial class TriangulationString
    {
        /// <summary>
        /// A new triangulation string, not yet in a model.
        /// </summary>
        public TriangulationString()
        {
        }

        internal override unsafe StringTableRecord* CreateNew()
        {
            MXTriangleString* triangleString = (MXTriangleString*)@new(124u);
            return triangleString == null ? null : triangleString->Construct();
        }
    }
}
