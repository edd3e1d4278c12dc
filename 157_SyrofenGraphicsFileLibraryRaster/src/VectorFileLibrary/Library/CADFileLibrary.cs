// Stand-in for the CAD file readers behind the background layers (DXF/DWG through the CAD
// vendor's runtime, DGN and i-model files through the design-file engine): those engines are
// outside programs and are not rebuilt. Every file is answered as one that could not be read,
// which the callers report as an invalid CAD file.
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile;
using Syrofen.Support.Cad;

namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library
{
    public static class CADFileLibrary
    {
        public static IVectorFileDataSet LoadCADFile(string fileName, CADLayerType layerType)
        {
            return null;
        }

        public static ICADFileDataSet[] LoadDgnDbFile(string fileName, object options)
        {
            return new ICADFileDataSet[0];
        }

        public static ICADFileDataSet[] LoadDgnV8File(string fileName, object options)
        {
            return new ICADFileDataSet[0];
        }

        public static ICADFileDataSet[] LoadIModelFile(string fileName)
        {
            return new ICADFileDataSet[0];
        }
    }
}
