/*
 * Shape load outcomes, one invalid-data case per source format; NoError is 0, the default.
 */
namespace Syrofen.Drawing.Control.Application
{
	public enum ShapeFileLoadErrorType
	{
		NoError,
		FilePathInvalid,
		InvalidShapeFileDataSet,
		InvalidDXFDataSet,
		InvalidDgnDbDataSet,
		InvalidDgnV8DataSet,
		InvalidIModelDataSet,
	}
}
