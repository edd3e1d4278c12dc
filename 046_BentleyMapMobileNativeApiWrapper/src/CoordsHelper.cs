namespace Bentley.Map.Mobile.NativeApiWrapper
{
    public static class CoordsHelper
    {
        /// <summary>
        /// Returns null when the active model has no geographic coordinate system; otherwise
        /// returns the system's name.
        /// </summary>
        /// <summary>Units of resolution per metre of the active model (written for 047, which calls it).</summary>
        public static unsafe double GetCartesianToUorScale()
        {
            return Module1.mdlModelRef_getUorPerMeter(Module1.mdlModelRef_getActive());
        }

        public static unsafe string GetCoordName()
        {
            var modelRef = Module1.mdlModelRef_getActive();
            var cs = Module1.PsActiveGCS(modelRef, true);
            if (cs == null)
            {
                return null;
            }
            var namePtr = Module1.GCS_getName((Bentley.GeoCoordinates.BaseGCS*)cs);
            // The model, its coordinate system and the name belong to the host, so none is freed
            // here; the name is copied into a managed string.
            var gcsName = new string(namePtr);
            return gcsName;
        }
    }
}
