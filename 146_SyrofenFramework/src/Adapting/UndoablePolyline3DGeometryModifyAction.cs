/*
 * Writes a polyline's 3D points to a binary stream and reads them back as a GeometryPoint3D array.
 * SerializeValue writes an int type tag, the fixed int 8, the point count, and then X, Y and Z as
 * doubles for each point; ReadValue must read the same fields in the same order. For two points
 * that is three 4-byte ints plus 2 × 24 bytes, 60 bytes in all.
 */
namespace Syrofen.Framework.Adapting
{
    using System.IO;
    using Syrofen.Domain;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;

    public class UndoablePolyline3DGeometryModifyAction : UndoableDomainElementModifyAction
    {
        #region Constructors
        public UndoablePolyline3DGeometryModifyAction(IDomainElementEditorModel aeditormodel, int aeditid, IModelingElementManager manager,
                                DomainElementEventChannel achannel, IDomainProject project)
            : base(aeditormodel, aeditid, manager, achannel, project)
        {
        }
        #endregion
        #region Abstract Member Implementations
        protected override void SerializeValue(BinaryWriter awriter, FieldDataType adatatype, object avalue)
        {
            awriter.Write((int)adatatype);
            // Any value that is not a GeometryPoint3D array makes this cast throw.
            GeometryPoint3D[] points = (GeometryPoint3D[])avalue;
            awriter.Write(8);
            awriter.Write(points.Length);
            for (int i = 0; i < points.Length; i++)
            {
                awriter.Write(points[i].X);
                awriter.Write(points[i].Y);
                awriter.Write(points[i].Z);
            }
        }

        protected override object ReadValue(BinaryReader areader)
        {
            FieldDataType type = (FieldDataType)areader.ReadInt32();
            int valuetype = areader.ReadInt32();
            // A count of zero gives an empty array; the type tag and the fixed 8 read above are
            // not used.
            int arraylength = areader.ReadInt32();
            GeometryPoint3D[] points = new GeometryPoint3D[arraylength];
            for (int i = 0; i < arraylength; i++)
            {
                double x = areader.ReadDouble();
                double y = areader.ReadDouble();
                double z = areader.ReadDouble();
                points[i] = new GeometryPoint3D(x, y, z);
            }
            return points;
        }
        #endregion
    }
}
