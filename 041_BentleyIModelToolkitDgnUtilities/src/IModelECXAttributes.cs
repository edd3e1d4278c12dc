using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ustn;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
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


    }//class IModelECXAttributes
}//namespace Bentley.IModelToolkit.DgnUtilities
