using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.IModelToolkit.DgnUtilities
{
    internal partial class IModelECXAttributes
    {
        /// <summary>
        /// The line is only a carrier for the instance; the coordinates are fixed and carry no
        /// meaning for the data.
        /// </summary>
        internal static unsafe Boolean StoreSchemaECXAttribute (IECInstance sendECInstance, DgnFile* dgnFilP, DgnModelRef* modelRef, ulong* elementIDOut, uint* localKeyP)
		{
			DPoint3d endpoint2 = default(DPoint3d);
			DPoint3d endpoint1 = default(DPoint3d);
			endpoint1.X = 1000.0;
			endpoint1.Y = 1000.0;
			endpoint1.Z = 1000.0;
			endpoint2.X = 2000.0;
			endpoint2.Y = 2000.0;
			endpoint2.Z = 1000.0;

			// create a placeholder line between points A and B --> (1000,1000,1000) - (2000,2000,1000)
			IGeometry dummyGeom = new LineSegment(endpoint1, endpoint2);
			
			// Delegates to the overload taking geometry, which does the actual storing.
			return StoreSchemaECXAttribute (dummyGeom, sendECInstance, dgnFilP, modelRef, elementIDOut, localKeyP);
		}//StoreSchemaECXAttribute

		/// <summary>
		/// Writes an element with the geometry to the model and the instance on it as an XAttribute,
		/// answering its element id and local key; the host writes elements and is not here (see
		/// Native/Module1.StandIn.cs), so nothing is stored and the answer is false.
		/// </summary>
		internal static unsafe Boolean StoreSchemaECXAttribute (IGeometry geometry, IECInstance sendECInstance, DgnFile* dgnFilP, DgnModelRef* modelRef, ulong* elementIDOut, uint* localKeyP)
		{
			Module1.SaysNoHost("the instance '" + sendECInstance.InstanceId + "' is not stored.");
			return false;
		}


    }//class IModelECXAttributes
}//namespace Bentley.IModelToolkit.DgnUtilities
