using System;
using System.Globalization;
using Syrofen.Melrevik.Importer.FenleLix.Exceptions;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	/// <summary>
	/// The elements of one pipe record: the conduit, its upstream manhole, the outfall at the
	/// downstream end of the last record and the catchment that drains to the upstream manhole.
	/// Lengths and levels are in metres, diameters in millimetres and areas in hectares, as in the
	/// file; the map's transformations convert them.
	/// </summary>
	public partial class Pipe
	{
		public bool HasOutfall()
		{
			return m_strPipeFields[(int)PipeFieldsType.DownstreamManholeNumber] == "Outfall";
		}

		public bool HasGravityJunction()
		{
			return m_strPipeFields[(int)PipeFieldsType.UpstreamManholeNumber].Length > 0;
		}

		/// <summary>
		/// A record names the manholes at both of its ends.
		/// </summary>
		private void ValidateManholeLabels()
		{
			if (m_strPipeFields[(int)PipeFieldsType.UpstreamManholeNumber].Length == 0 || m_strPipeFields[(int)PipeFieldsType.DownstreamManholeNumber].Length == 0)
			{
				throw new FenleLixImportInvalidFileFormat("Invalid file format.");
			}
		}

		public void InitializeElements()
		{
			string upstream = Field(PipeFieldsType.UpstreamManholeNumber);
			string downstream = Field(PipeFieldsType.DownstreamManholeNumber);

			m_conduit.PipeLabel = PipeLabel;
			m_conduit.NodeID = Field(PipeFieldsType.Pipe_Number);
			m_conduit.StartNodeID = upstream;
			m_conduit.EndNodeID = downstream;
			m_conduit.Length = Number(PipeFieldsType.Length);
			m_conduit.Diameter = Number(PipeFieldsType.Diameter);
			m_conduit.ManningsN = Number(PipeFieldsType.ManningsN);
			m_conduit.UpstreamInvert = Number(PipeFieldsType.UpstreamInvertLevel);
			m_conduit.DownstreamInvert = Number(PipeFieldsType.DownstreamInvertLevel);
			m_conduit.UpstreamEasting = Number(PipeFieldsType.UpstreamEasting);
			m_conduit.UpstreamNorthing = Number(PipeFieldsType.UpstreamNorthing);
			m_conduit.DownstreamEasting = Number(PipeFieldsType.DownstreamEasting);
			m_conduit.DownstreamNorthing = Number(PipeFieldsType.DownstreamNorthing);

			m_gravityJunction.NodeID = upstream;
			m_gravityJunction.GeometryX = m_conduit.UpstreamEasting;
			m_gravityJunction.GeometryY = m_conduit.UpstreamNorthing;
			m_gravityJunction.CoverLevel = Number(PipeFieldsType.UpstreamCoverLevel);
			m_gravityJunction.InvertLevel = Math.Min(m_gravityJunction.InvertLevel, m_conduit.UpstreamInvert);
			m_gravityJunction.Diameter = Number(PipeFieldsType.UpstreamManholeDiameter);
			m_gravityJunction.Width = Number(PipeFieldsType.UpstreamManholeWidth);
			m_gravityJunction.SumpDepth = Number(PipeFieldsType.ManholeSumpDepth);

			m_outfall.NodeID = downstream;
			m_outfall.GeometryX = m_conduit.DownstreamEasting;
			m_outfall.GeometryY = m_conduit.DownstreamNorthing;
			m_outfall.CoverLevel = Number(PipeFieldsType.DownstreamCoverLevel);
			m_outfall.InvertLevel = m_conduit.DownstreamInvert;

			m_catchment.NodeID = PipeLabel;
			m_catchment.GeometryX = m_conduit.UpstreamEasting;
			m_catchment.GeometryY = m_conduit.UpstreamNorthing;
			m_catchment.Area = Number(PipeFieldsType.Area);
			// It drains to the record's manhole, by the ID that FenleLixImporterDataSource gives it.
			m_catchment.OutFlowRefNode = (PipeLabel + upstream).GetHashCode();
		}

		private string Field(PipeFieldsType field)
		{
			return m_strPipeFields[(int)field];
		}

		/// <summary>
		/// An empty field reads as zero.
		/// </summary>
		private double Number(PipeFieldsType field)
		{
			string text = Field(field);
			return text.Length == 0 ? 0 : Convert.ToDouble(text, CultureInfo.InvariantCulture);
		}
	}
}
