using System.Drawing.Drawing2D;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Steema.Library;

namespace Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling
{
	/// <summary>
	/// Specifies the direction for the values in the network profile chart.
	/// </summary>
	public enum ProfileDirectionType
	{
		/// <summary>
		/// Specifies Left to Right direction
		/// </summary>
		LeftToRightDirection,

		/// <summary>
		/// Specifies Right to Left direction
		/// </summary>
		RightToLeftDirection,
	}

	/// <summary>
	/// Specifies the line types for data to be shown in a network profile chart.
	/// </summary>
	public enum ProfileLineType
	{
		/// <summary>
		/// Ground line refers to the elevation to show the invert along a chart profile line.
		/// </summary>
		GroundLine,

		/// <summary>
		/// Top line refers to the elevation to show the headroom along the profile line.
		/// </summary>
		TopLine,

		/// <summary>
		/// RENDATIA stands for hydraulic grade line, and refers to the pressure within the network 
		/// along the profile line.
		/// </summary>
		RENDATIA,

		/// <summary>
		/// Bottom annotation line refers to the elevation to show the depth along a chart profile line.
		/// </summary>
		BottomLine,

		/// <summary>
		/// Annotation line shows profile notes, valves, or other crossings along the profile line.
		/// </summary>
		AnnotationLine
	}
}
