/*
 * Holds the settings for one calculation run, together with the network description and data
 * mappings it uses. The CalculationConfiguration constructor fills in numeric defaults and makes
 * sure a working folder under the temp directory exists. It also creates one NetworkConfiguration
 * and one DataConfiguration, exposed through private setters so callers fill their lists and maps
 * in place. NetworkConfiguration decides whether a network is computed from whether its node and
 * link lists both hold entries.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public class CalculationConfiguration : ICalculationConfiguration
	{
		#region Constructors (2)
		public CalculationConfiguration()
		{
			TruncationFlag = false;
			TruncationThreshold = 0.005;
			PeakDiff = 1.5;
			StormLabel = 0;
			// Converting 0.05 hours to seconds gives 180, and rounding to zero decimals keeps the
			// default output step a whole number of seconds.
			OutputIncrement = Math.Round(Unit.Seconds.ConvertFrom(0.05, Unit.Hours), 0);
			PageLength = 58;
			SCSuhFlag = 0;
			// Constructing a configuration touches the file system: once the constructor returns,
			// WorkDir names an existing folder, and if creating it throws, construction fails.
			WorkDir = Path.Combine(Path.GetTempPath(), @"Bentley\HydrologyHydraulics");
			if (!Directory.Exists(WorkDir))
			{
				Directory.CreateDirectory(WorkDir);
			}

			// With private setters these are the only instances each configuration exposes, so
			// callers must populate them rather than replace them.
			Network = new NetworkConfiguration();
			Data = new DataConfiguration();
			// NaN marks the duration as unset, and every comparison with NaN is false, so readers
			// must test it with double.IsNaN.
			SimulationDuration = double.NaN;
		}
		#endregion

		#region Properties (10)
		public bool TruncationFlag { get; set; }
		public double TruncationThreshold { get; set; }

		public double PeakDiff { get; set; }

		public int StormLabel { get; set; }

		public double OutputIncrement { get; set; }

		public int PageLength { get; set; }

		public int SCSuhFlag { get; set; }

		public string WorkDir { get; set; }

		public double SimulationDuration { get; set; }

		/// <summary>
		/// Definition of the network to compute.
		/// Subelements from networks are stored in a label-value hash
		/// </summary>
		public INetworkConfiguration Network { get; private set; }

		/// <summary>
		/// Mapping between values read from database and the position on the output array 
		/// sent to the engine.
		/// </summary>
		public IDataConfiguration Data { get; private set; }
		#endregion
	}

	public class DataConfiguration : IDataConfiguration
	{
		#region Constructors (1)
		/// <summary>
		/// Constructor for DataConfiguration.
		/// </summary>
		public DataConfiguration()
		{
			// Adding a duplicate Pair with Add throws, while assigning through the indexer
			// overwrites the earlier header.
			NodeMap = new Dictionary<Pair, IDataHeader>();
			LinkMap = new Dictionary<Pair, IDataHeader>();
			MiscMap = new Dictionary<Pair, IDataHeader>();
			CalculationTypeConfiguration = new CalculationTypeConfiguration();
		}
		#endregion
		#region IDataConfiguration Members

		public IDictionary<Pair, IDataHeader> NodeMap { get; private set; }

		public IDictionary<Pair, IDataHeader> LinkMap { get; private set; }

		public IDictionary<Pair, IDataHeader> MiscMap { get; private set; }

		public Syrofen.Calculations.HHSolver.Domain.ICalculationTypeConfiguration CalculationTypeConfiguration { get; private set; }

		#endregion
	}


	public class NetworkConfiguration : INetworkConfiguration
	{
		#region Constructors (1)
		/// <summary>
		/// Constructor for NetworkConfiguration.
		/// </summary>
		public NetworkConfiguration()
		{
			Nodes = new List<Pair>();
			Links = new List<Pair>();
			// A new network starts Unassigned with empty lists, so ComputeNet stays false until
			// both lists get entries.
			RunoffType = RunoffNetworkType.Unassigned;
		}
		#endregion

		#region INetworkConfiguration Members

		public IList<Pair> Nodes { get; private set; }

		public IList<Pair> Links { get; private set; }

		public bool ComputeNet
		{
			// Both lists must be non-empty: 4 nodes and 0 links yields false, while 4 nodes and 2
			// links yields true.
			get { return Nodes.Count > 0 && Links.Count > 0; }
		}


		public RunoffNetworkType RunoffType { get; set; }

		#endregion
	}
}
