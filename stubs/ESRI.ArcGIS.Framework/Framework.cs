// Stand-in for ESRI ArcObjects' Framework (outside GIS host library, not rebuilt): the host application
// and its open document, with only the members 219 calls.
namespace ESRI.ArcGIS.Framework
{
	public interface IDocument
	{
		string Title { get; }
	}

	public interface IApplication
	{
		IDocument Document { get; }
	}
}
