using System.IO;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Reporting {
	/// <summary>
	/// Represents a Graphable report definition section.
	/// </summary>
	public interface IGraphableReportDefinitionSection : IReportDefinitionSection {
		/// <summary>
		/// Gets the graph model.
		/// </summary>
		IGraphModel		GraphModel			{ get; }
		/// <summary>
		/// Gets the width of the page factor.
		/// </summary>
		double			WidthOfPageFactor	{ get; }
		/// <summary>
		/// Gets the width of the aspect ratio.
		/// </summary>
		int				AspectRatioWidth	{ get; }
		/// <summary>
		/// Gets the height of the aspect ratio.
		/// </summary>
		int				AspectRatioHeight	{ get; }
		/// <summary>
		/// Gets the alignment of the graph.  This is synonymous with the portrait/landscape setting.
		/// </summary>
		ReportingAlignment	Alignment		{ get; }
		/// <summary>
		/// Gets the graph settings as a stream that can be used by the application to customize the graph properties.
		/// </summary>
		Stream	GraphSettings	{ get; }
	};
}
