using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// Represents the triangulation type MXString and allows access to the triangulation.
    /// </summary>
    /// <remarks>
    /// A Unsurpage C++ component raises exceptions on failure. This exception is captured result in a .NET
    /// exception and thrown to the client code. The Exception will also contain an Error Status.
    /// </remarks>
    [Serializable()]
    public sealed partial class TriangulationString : MXString
    {
        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Browsable(false)]
        internal unsafe TriangulationString(MXTriangleString* stringTableRecord)
            : base((StringTableRecord*)stringTableRecord)
        { }

        private TriangulationString(SerializationInfo info, StreamingContext context)
        {
            // If deserialization throws, the partly built string is disposed before the exception
            // leaves the constructor.
            bool ownsMemory = false;

            try
            {
                Deserialize(info, context);

                ownsMemory = true;
            }
            finally
            {
                if (ownsMemory == false)
                    Dispose(true);
            }
        }

        /// <summary>
        /// Saves the triangulation.
        /// </summary>
        /// <param name="triangulation">A pointer to the triangulation.</param>
        public unsafe void SaveTriangulation(IntPtr triangulation)
        {
            ae* newTriangles;

            int index1, index2;

            ErrorStatus status;

            MXModelFile* modelFile;

            MXTriangle* myTriangulation = (MXTriangle*)triangulation.ToPointer();

            newTriangles = &myTriangulation->newTriangles;
            modelFile = _StringTableRecord()->ModelFile();

            // In a Z-north model file, X and Y of every new triangle point are swapped in place
            // before saving. The second swap afterward restores the caller's data.
            if (modelFile->IsZNorthCoordinateSystem())
            {
                for (index2 = 0; index2 < newTriangles->Length(); index2++)
                {
                    double tempX = *((double*)newTriangles->GetPointer(index2));
                    double tempY = *(&((MXTriangle.point*)newTriangles->GetPointer(index2))->Y);

                    *((double*)newTriangles->GetPointer(index2)) = tempY;
                    *(&((MXTriangle.point*)newTriangles->GetPointer(index2))->Y) = tempX;
                }
            }

            OpenString(ModelObject.OpenStatus.OpenForWrite);

            status = _StringTableRecord()->SaveTriangulation(myTriangulation);

            CloseString();

            // The status is checked only after the string has been closed, so a failed save still
            // releases the open.
            if (status != ErrorStatus.Success)
                throw new FileException(status);

            // This swap is skipped when the save throws, which leaves the caller's points swapped.
            if (modelFile->IsZNorthCoordinateSystem())
            {
                for (index1 = 0; index1 < newTriangles->Length(); index1++)
                {
                    double tempX = *((double*)newTriangles->GetPointer(index1));
                    double tempY = *(&((MXTriangle.point*)newTriangles->GetPointer(index1))->Y);

                    *((double*)newTriangles->GetPointer(index1)) = tempY;
                    *(&((MXTriangle.point*)newTriangles->GetPointer(index1))->Y) = tempX;
                }
            }
        }

        /// <summary>
        /// Left empty for triangulation strings, so no coordinate conversion runs.
        /// </summary>
        internal override sealed void ConvertCoordsToModel() { }
    } // class TriangulationString
}
