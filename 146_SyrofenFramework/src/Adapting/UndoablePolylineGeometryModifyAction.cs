/*
 * Two modify actions for geometry, one for polylines and one for polygons, replace the base value
 * encoding with point lists. ApplyMemento and CreateMementos in the base class call these
 * overrides for every modified field, so each value must be a GeometryPoint[] for the polyline
 * action, or a GeometryPoint[][] for the polygon action. Each value is written as the int type
 * code and a marker int, then point counts and X, Y doubles. ReadValue reads the same layout back
 * into fresh arrays.
 */
using System.IO;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
    using Framework.Support;
    using Framework.Application;

    public class UndoablePolylineGeometryModifyAction : UndoableDomainElementModifyAction
    {
        public UndoablePolylineGeometryModifyAction(IDomainElementEditorModel aeditormodel, int aeditid, IModelingElementManager manager, DomainElementEventChannel achannel, IDomainProject project) : base(aeditormodel, aeditid, manager, achannel, project)
        { }

        /// <summary>
        /// Example: a polyline with 2 points takes three ints and four doubles, that is 12 + 32 =
        /// 44 bytes.
        /// </summary>
        protected override void SerializeValue(BinaryWriter awriter, FieldDataType adatatype, object avalue)
        {
            awriter.Write((int)adatatype);

            // The cast throws if the value is not a GeometryPoint array.
            GeometryPoint[] geometryPointArray
                                    = (GeometryPoint[]) avalue;

            // write the geometry marker
            awriter.Write(8);

            // write numElements
            awriter.Write(geometryPointArray.Length);

            for (int i = 0; i < geometryPointArray.Length; i++)
            {
                awriter.Write(geometryPointArray[i].X);
                awriter.Write(geometryPointArray[i].Y);
            }

        }

        /// <summary>
        /// Reads the type code and the marker first so the point count comes from the right
        /// position. It then builds a new array of that many points.
        /// </summary>
        protected override object ReadValue(BinaryReader areader)
        {
            FieldDataType datatype       = (FieldDataType)areader.ReadInt32();
            int           numdimentsions = areader.ReadInt32();
            int           numpoints      = areader.ReadInt32();
            GeometryPoint[] geometrypoints = new GeometryPoint[numpoints];
            for (int i = 0; i < numpoints; i++)
            {
                double x                 = areader.ReadDouble();
                double y                 = areader.ReadDouble();
                geometrypoints[i] = new GeometryPoint(x, y);
            }
            return geometrypoints;
        }
    }

    public class UndoablePolygonGeometryModifyAction : UndoableDomainElementModifyAction
    {
        public UndoablePolygonGeometryModifyAction(IDomainElementEditorModel editormodel, int editid, IModelingElementManager manager, DomainElementEventChannel channel, IDomainProject project) : base(editormodel, editid, manager, channel, project)
        { }

        /// <summary>
        /// Writes the number of rings, then each ring as its own point count followed by X, Y
        /// pairs. Example: one ring of 3 points takes four ints and six doubles, 16 + 48 = 64
        /// bytes.
        /// </summary>
        protected override void SerializeValue(BinaryWriter awriter, FieldDataType adatatype, object avalue)
        {
            awriter.Write((int)adatatype);

            GeometryPoint[][] geometryPointArray
                                    = (GeometryPoint[][])avalue;

            // write the geometry marker
            awriter.Write(88);

            // write numElements
            awriter.Write(geometryPointArray.Length);

            for (int i = 0; i < geometryPointArray.Length; i++)
            {
                GeometryPoint[] gp = geometryPointArray[i];
                awriter.Write(gp.Length);
                for (int j = 0; j < gp.Length; j++)
                {
                    awriter.Write(gp[j].X);
                    awriter.Write(gp[j].Y);
                }
            }

        }

        /// <summary>
        /// Reads back the ring count, then each ring's point count and coordinates, in the order
        /// SerializeValue wrote them.
        /// </summary>
        protected override object ReadValue(BinaryReader areader)
        {
            FieldDataType datatype
                                            = (FieldDataType)areader.ReadInt32();

            int numdimentsions = areader.ReadInt32();
            int numpolys = areader.ReadInt32();
            GeometryPoint[][] geometrypolys = new GeometryPoint[numpolys][];
            for (int i = 0; i < numpolys; i++)
            {
                int numpoints            = areader.ReadInt32();
                geometrypolys[i] = new GeometryPoint[numpoints];
                for(int j=0; j<numpoints; ++j)
                {
                    double x = areader.ReadDouble();
                    double y = areader.ReadDouble();
                    geometrypolys[i][j] = new GeometryPoint(x, y);
                }
            }
            return geometrypolys;
        }
    }
}
