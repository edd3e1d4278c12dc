/*
 * Stores the critical storm summary options as XML attributes: the analysis type, the RENDATIA
 * analysis type and the flow analysis type. Each is written and read as an int and falls back to
 * its default when absent. The status colors and conduit freeboard are not held here; their
 * properties read and write straight through to the global user options passed to the constructor.
 * ScenariosByReturnPeriod is a plain property that Read and Write do not touch.
 */
using System;
using System.Diagnostics;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Support.Storage;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{

	public class CriticalStormSummaryOptionsElement : StorageElementBase
	{
		#region Constructors

		public CriticalStormSummaryOptionsElement(IGlobalUserOptions globalUserOptions)
		{
			GlobalUserOptions = globalUserOptions;

			RENDATIAAnalysisType = DefaultRENDATIAAnalysisType;
			CSAAnalysisType = DefaultAnalysisType;
			FlowAnalysisType = DefaultFlowAnalysisType;
		}
		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Expects an XML read stream. An attribute missing from the stored data takes its default,
		/// and the version argument is not consulted.
		/// </summary>
		public override void Read(IStorageReadStream astream, Int32 aiVersion)
		{
			Debug.Assert(astream is IStorageXmlReadStream);
			IStorageXmlReadStream reader = astream as IStorageXmlReadStream;

			CSAAnalysisType = (CSAAnalysisType)reader.ReadIntAttribute("AnalysisType", (int)DefaultAnalysisType);
			RENDATIAAnalysisType = (RENDATIAAnalysisType)reader.ReadIntAttribute("RENDATIAAnalysisType", (int)DefaultRENDATIAAnalysisType);
			FlowAnalysisType = (FlowAnalysisType)reader.ReadIntAttribute("FlowAnalysisType", (int)DefaultFlowAnalysisType);
		}

		/// <summary>
		/// Writes the three enum values under the same attribute names Read uses, so the two
		/// methods must change together.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			Debug.Assert(astream is IStorageXmlWriteStream);
			IStorageXmlWriteStream writer = astream as IStorageXmlWriteStream;

			writer.WriteAttribute("AnalysisType", (int)CSAAnalysisType);
			writer.WriteAttribute("RENDATIAAnalysisType", (int)RENDATIAAnalysisType);
			writer.WriteAttribute("FlowAnalysisType", (int)FlowAnalysisType);
		}

		#endregion Public Methods

		#region Public Properties
		/// <summary>
		/// Fixed identifier for this element type.
		/// </summary>
		public override int Id
		{
			get { return 54; }
		}

		/// <summary>
		/// The setter ignores its value, so the name stays fixed.
		/// </summary>
		public override string Name
		{
			get { return "CriticalStormSummaryOptions"; }
			set { }
		}

		public override int Version
		{
			get { return 1; }
		}

		/// <summary>
		/// Passes through to the global user options, so a change applies beyond this element and
		/// Write does not save it.
		/// </summary>
		public DrawingColor CriticalStormStatusUnknownColor
		{
			get
			{
				return GlobalUserOptions.CriticalStormStatusUnknownColor;
			}
			set
			{
				GlobalUserOptions.CriticalStormStatusUnknownColor = value;
			}
		}

		public DrawingColor CriticalStormStatusOKColor
		{
			get
			{
				return GlobalUserOptions.CriticalStormStatusOKColor;
			}
			set
			{
				GlobalUserOptions.CriticalStormStatusOKColor = value;
			}
		}

		public DrawingColor CriticalStormStatusSurchargedColor
		{
			get
			{
				return GlobalUserOptions.CriticalStormStatusSurchargedColor;
			}
			set
			{
				GlobalUserOptions.CriticalStormStatusSurchargedColor = value;
			}
		}

		public DrawingColor CriticalStormStatusOverflowRiskColor
		{
			get
			{
				return GlobalUserOptions.CriticalStormStatusOverflowRiskColor;
			}
			set
			{
				GlobalUserOptions.CriticalStormStatusOverflowRiskColor = value;
			}
		}

		public DrawingColor CriticalStormStatusOverflowColor
		{
			get
			{
				return GlobalUserOptions.CriticalStormStatusOverflowColor;
			}
			set
			{
				GlobalUserOptions.CriticalStormStatusOverflowColor = value;
			}
		}

		public double CriticalStormConduitFreeboard
		{
			get
			{
				return GlobalUserOptions.CriticalStormConduitFreeboard;
			}
			set
			{
				GlobalUserOptions.CriticalStormConduitFreeboard = value;
			}
		}

		public RENDATIAAnalysisType RENDATIAAnalysisType { get; set; }
		public FlowAnalysisType FlowAnalysisType { get; set; }
		public CSAAnalysisType CSAAnalysisType { get; set; }
		public IDictionary<double, IDictionary<double, List<int>>> ScenariosByReturnPeriod { get; set; }

		/// <summary>
		/// Used both by the constructor and by Read when the attribute is missing.
		/// </summary>
		private RENDATIAAnalysisType DefaultRENDATIAAnalysisType { get { return RENDATIAAnalysisType.MaxRENDATIA; } }

		#endregion Public Properties

		#region Private

		private CSAAnalysisType DefaultAnalysisType;
		private FlowAnalysisType DefaultFlowAnalysisType;

		private IGlobalUserOptions GlobalUserOptions { get; set; }

		#endregion Private
	}
}
