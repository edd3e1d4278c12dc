/*
 * Describes one product release by integer id, an optional display name and a version, with
 * settable locale, platform, architecture, region, platform version and SUDA flag. All four
 * constructors go through Initialize, which sets defaults from the current UI culture and the
 * process bitness. Switches keyed on the id decide the municipal and feature-offering groups, the
 * size-limit key, the fallback size and the localized label looked up through SupportLibrary.
 * Dispose releases nothing and only suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Licensing;
using Syrofen.Support;

namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// Class to represent a product release.
	/// </summary>
	public class ProductRelease : IDisposable
	{
		private int m_productID;
		private string m_productVersion;
		private string m_locale;
		private LicensePlatformType m_platformType;
		private ArchitectureType m_architecture;
		private string m_pPlatformVersion;
		private string m_pRegion;
		private bool m_isSuda;

		/// <summary>
		/// A null name is the signal for Label to build a name from the id.
		/// </summary>
		private string m_name;

		public ProductRelease(ProductId productId, string name, string productVersion)
		{
			Initialize((int)productId, name, productVersion);
		}
		/// <summary>
		/// Passes a null name, so Label is later derived from the id instead of stored text.
		/// </summary>
		public ProductRelease(ProductId productId, string productVersion)
		{
			Initialize((int)productId, null, productVersion);
		}
		/// <summary>
		/// The int overloads accept ids that are not in ProductId. Such an id gets false from
		/// IsMunicipal and OffersFeatures, a null SizeKey, a MissingSize of 0 and the prefixed
		/// fallback label.
		/// </summary>
		public ProductRelease(int productId, string name, string productVersion)
		{
			Initialize(productId, name, productVersion);
		}
		public ProductRelease(int productId, string productVersion)
		{
			Initialize(productId, null, productVersion);
		}

		#region public properties
		/// <summary>
		/// Get the Product ID of this ProductRelease.
		/// </summary>
		public int ID
		{
			get
			{
				return m_productID;
			}
		}

		/// <summary>
		/// Get the version of this ProductRelease.
		/// </summary>
		public string Version
		{
			get
			{
				return m_productVersion;
			}
		}

		/// <summary>
		/// Get/Set the locale of this ProductRelease.
		/// </summary>
		public string Locale
		{
			get
			{
				return m_locale;
			}
			set
			{
				m_locale = value;
			}
		}

		/// <summary>
		/// Get or set the license platform, one of LicensePlatformType values.
		/// </summary>
		public LicensePlatformType PlatformType
		{
			get
			{
				return m_platformType;
			}
			set
			{
				m_platformType = value;
			}
		}

		/// <summary>
		/// Get or set the architecture. One of ArchitectureType values.
		/// </summary>
		public ArchitectureType Architecture
		{
			get
			{
				return m_architecture;
			}
			set
			{
				m_architecture = value;
			}
		}

		/// <summary>
		/// Get or set the region.
		/// </summary>
		public string Region
		{
			get
			{
				return m_pRegion;
			}
			set
			{
				m_pRegion = value;
			}
		}

		/// <summary>
		/// Get or set the platform version the product was installed to run on.
		/// </summary>
		public string PlatformVersion
		{
			get
			{
				return m_pPlatformVersion;
			}
			set
			{
				m_pPlatformVersion = value;
			}
		}

		/// <summary>
		/// Gets whether the Product is a Municipal product.
		/// </summary>
		public bool IsMunicipal
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// True only for the twenty ids listed below, and false for every other id,
				// including ids outside the enum.
				switch (ID)
				{
				case (int)ProductId.Bentley_Calibrator:
				case (int)ProductId.Bentley_CivilStorm:
				case (int)ProductId.Bentley_CulvertMaster:
				case (int)ProductId.Bentley_Designer:
				case (int)ProductId.Bentley_FlowMaster:
				case (int)ProductId.Bentley_GISConnect:
				case (int)ProductId.Bentley_HAMMER:
				case (int)ProductId.Bentley_HEC_Pack:
				case (int)ProductId.Bentley_PondPack:
				case (int)ProductId.Bentley_SCADAConnect:
				case (int)ProductId.Bentley_Scheduler:
				case (int)ProductId.Bentley_SewerCAD:
				case (int)ProductId.Bentley_SewerGEMS:
				case (int)ProductId.Bentley_Skelebrator:
				case (int)ProductId.Bentley_StormCAD:
				case (int)ProductId.Bentley_WaterCAD:
				case (int)ProductId.Bentley_WaterGEMS:
				case (int)ProductId.Bentley_WaterSAFE:
				case (int)ProductId.Bentley_GasAnalysis:
				case (int)ProductId.Bentley_PipeAssetPlanner:
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Gets the label of the Product.
		/// </summary>
		/// <returns>Name, if any. Otherwise, suitable name for the product.</returns>
		public string Label
		{
			get
			{
				// Resolution order is an explicit name, then the per-id resource text, then the
				// "hlf.IdPrefix" text formatted with the id. For example, an unlisted id 1234 with
				// no name passes "1234" as the argument.
				if (m_name != null)
					return m_name;
				var label = LabelFromId();
				if (label != null)
					return label;
				return SupportLibrary.TextValue("hlf.IdPrefix", ID.ToString());
			}
		}
		/// <summary>
		/// Gets whether the Product offers license features.
		/// </summary>
		public bool OffersFeatures
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// These ten ids are exactly the ones SizeKey and MissingSize map. Adding or
				// removing an id here needs the same change in both switches, or a feature product
				// would end up with a null key and a size of 0.
				switch (ID)
				{
					case (int)ProductId.Bentley_CivilStorm:
					case (int)ProductId.Bentley_GasAnalysis:
					case (int)ProductId.Bentley_HAMMER:
					case (int)ProductId.Bentley_PondPack:
					case (int)ProductId.Bentley_SCADAConnect:
					case (int)ProductId.Bentley_SewerCAD:
					case (int)ProductId.Bentley_SewerGEMS:
					case (int)ProductId.Bentley_StormCAD:
					case (int)ProductId.Bentley_WaterCAD:
					case (int)ProductId.Bentley_WaterGEMS:
						return true;
				}
				return false;
				
			}
		}

		/// <summary>
		/// Gets or sets a flag to indicate a SUDA product.
		/// </summary>
		public bool IsSUDA
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_isSuda;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_isSuda = value;
			}
		}

		/// <summary>
		/// Gets size that indicates unlimited.
		/// </summary>
		public static int UnlimitedSize
		{
			get
			{
				// -1 is a sentinel meaning no limit, and MissingSize returns it for one product.
				// Callers must compare against this value rather than treat it as a count.
				return -1;
			}
		}
		#endregion

		#region internal properties
		/// <summary>
		/// Gets the AutoCAD key for the current license
		/// </summary>
		internal string AutoCADKey
		{
			get
			{
				// These fixed four-character keys are the same for every product id.
				return "acad";
			}
		}

		/// <summary>
		/// Gets the ArcGIS key for the current license
		/// </summary>
		internal string ArcGISKey
		{
			get
			{
				return "agis";
			}
		}

		/// <summary>
		/// Gets the Microstation key for the current license
		/// </summary>
		internal string MicroStationKey
		{
			get
			{
				return "mstn";
			}
		}

		/// <summary>
		/// Gets the key of the size limit for the current product.
		/// </summary>
		internal string SizeKey
		{
			get
			{
				// Several products share a key, for example five ids map to "pipe". Any id outside
				// the ten returns null, which marks the product as having no size limit key.
				switch (ID)
				{
					case (int)ProductId.Bentley_CivilStorm:
						return "link";
					case (int)ProductId.Bentley_GasAnalysis:
						return "pipe";
					case (int)ProductId.Bentley_HAMMER:
						return "pipe";
					case (int)ProductId.Bentley_PondPack:
						return "pond";
					case (int)ProductId.Bentley_SCADAConnect:
						return "sgnl";
					case (int)ProductId.Bentley_SewerCAD:
						return "pipe";
					case (int)ProductId.Bentley_SewerGEMS:
						return "pipe";
					case (int)ProductId.Bentley_StormCAD:
						return "inlt";
					case (int)ProductId.Bentley_WaterCAD:
						return "pipe";
					case (int)ProductId.Bentley_WaterGEMS:
						return "pipe";
				}
				return null;
			}
		}
		/// <summary>
		/// Fallback size limit for each product, used when no size value is otherwise known. An id
		/// outside the ten returns 0, which differs from the UnlimitedSize sentinel (-1) returned
		/// for one listed id.
		/// </summary>
		internal int MissingSize
		{
			get
			{
				switch (ID)
				{
					case (int)ProductId.Bentley_CivilStorm:
						return 10;
					case (int)ProductId.Bentley_GasAnalysis:
						return 10;
					case (int)ProductId.Bentley_HAMMER:
						return UnlimitedSize;
					case (int)ProductId.Bentley_PondPack:
						return 1;
					case (int)ProductId.Bentley_SCADAConnect:
						return 25;
					case (int)ProductId.Bentley_SewerCAD:
						return 10;
					case (int)ProductId.Bentley_SewerGEMS:
						return 250;
					case (int)ProductId.Bentley_StormCAD:
						return 5;
					case (int)ProductId.Bentley_WaterCAD:
						return 10;
					case (int)ProductId.Bentley_WaterGEMS:
						return 250;
				}
				return 0;
			}
		}
		#endregion

		private void Initialize(int aintID, string apstringName, string apstringVersion)
		{
			// Every constructor funnels here, so all instances start with the same defaults apart
			// from id, name and version.
			m_productID = aintID;
			m_name = apstringName;
			m_productVersion = apstringVersion;
			// The locale is captured once, at construction, from the current thread's UI culture
			// name, for example "en-US". A later culture change does not update it. Under the
			// invariant culture the name is an empty string.
			m_locale = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
			m_platformType = LicensePlatformType.Unknown;
			// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the default reflects
			// the running process rather than the operating system.
			if (System.IntPtr.Size == 8)
				m_architecture = ArchitectureType.X64;
			else
				m_architecture = ArchitectureType.X86;

			// Region and platform version start as empty strings, not null, so readers can use
			// them without a null check until a setter assigns null.
			m_pPlatformVersion = "";
			m_pRegion = "";
			m_isSuda = false;
		}
		private string LabelFromId()
		{
			// Maps each id to its localized resource text. This set overlaps with the municipal
			// list but differs from it: some ids appear only here, and some municipal ids have no
			// entry. Returning null lets Label fall through to the id-prefixed text.
			switch (ID)
			{
				case (int)ProductId.MicroStation:
					return SupportLibrary.TextValue("hlf.MicroStation");
				case (int)ProductId.Bentley_WaterGEMS:
					return SupportLibrary.TextValue("hlf.BentleyWaterGEMS");
				case (int)ProductId.Bentley_SewerGEMS:
					return SupportLibrary.TextValue("hlf.BentleySewerGEMS");
				case (int)ProductId.Bentley_StormCAD:
					return SupportLibrary.TextValue("hlf.BentleyStormCAD");
				case (int)ProductId.Bentley_WaterCAD:
					return SupportLibrary.TextValue("hlf.BentleyWaterCAD");
				case (int)ProductId.Bentley_SewerCAD:
					return SupportLibrary.TextValue("hlf.BentleySewerCAD");
				case (int)ProductId.Bentley_PondPack:
					return SupportLibrary.TextValue("hlf.BentleyPondPack");
				case (int)ProductId.Bentley_CulvertMaster:
					return SupportLibrary.TextValue("hlf.BentleyCulvertMaster");
				case (int)ProductId.Bentley_CivilStorm:
					return SupportLibrary.TextValue("hlf.BentleyCivilStorm");
				case (int)ProductId.Bentley_WaterSAFE:
					return SupportLibrary.TextValue("hlf.BentleyWaterSAFE");
				case (int)ProductId.Bentley_SCADAConnect:
					return SupportLibrary.TextValue("hlf.BentleySCADAConnect");
				case (int)ProductId.Bentley_GISConnect:
					return SupportLibrary.TextValue("hlf.BentleyGISConnect");
				case (int)ProductId.Bentley_GasAnalysis:
					return SupportLibrary.TextValue("hlf.BentleyGasAnalysis");
				case (int)ProductId.Bentley_SUE:
					return SupportLibrary.TextValue("hlf.BentleySUE");
				case (int)ProductId.Bentley_Redline:
					return SupportLibrary.TextValue("hlf.BentleyRedline");
				case (int)ProductId.Bentley_HEC_Pack:
					return SupportLibrary.TextValue("hlf.BentleyHEC-Pack");
				case (int)ProductId.Bentley_HAMMER:
					return SupportLibrary.TextValue("hlf.BentleyHAMMER");
				case (int)ProductId.Bentley_PipeAssetPlanner:
					return SupportLibrary.TextValue("hlf.BentleyPipeAssetPlanner");
				case (int)ProductId.Bentley_FlowMaster:
					return SupportLibrary.TextValue("hlf.BentleyFlowMaster");
				case (int)ProductId.Bentley_Designer:
					return SupportLibrary.TextValue("hlf.BentleyDesigner");
				case (int)ProductId.Bentley_Calibrator:
					return SupportLibrary.TextValue("hlf.BentleyCalibrator");
				case (int)ProductId.Bentley_Skelebrator:
					return SupportLibrary.TextValue("hlf.BentleySkelebrator");
				case (int)ProductId.Bentley_Scheduler:
					return SupportLibrary.TextValue("hlf.BentleyScheduler");
				case (int)ProductId.Bentley_OpenRailDesigner:
					return SupportLibrary.TextValue("hlf.BentleyOpenRailDesigner");
				case (int)ProductId.Bentley_OpenRoadsDesigner:
					return SupportLibrary.TextValue("hlf.BentleyOpenRoadsDesigner");
			}
			return null;
		}

		#region IDisposable members
		/// <summary>
		/// Called with true from Dispose. The branch is empty because this class holds no
		/// disposable fields, but an override can release its own resources there.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool apbDisposeAll)
		{
			if (apbDisposeAll)
			{
			}
		}
		public void Dispose()
		{
			// Disposing twice is harmless because neither call touches any state.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
