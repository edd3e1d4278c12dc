// Stand-in for the native half of this mixed-mode module: the CAD-side drainage library
// (gdLibrary_*, gdPreferences_*, gpkDrg*, gpkHyd*) and the C runtime's strncpy. The drainage library
// is outside code that can't be had, so this stand-in opens no library or drainage file and says
// so (on the trace and through its result codes); it never hands out a native network, node,
// area or profile record, so the accessors on such records are never reached and refuse.
using System;
using System.Diagnostics;

namespace Zalveria.MicroStation.Telremex
{
	/// <summary>The native records of the drainage library; opaque here (none is ever handed out).</summary>
	public struct NETWORK { }
	public struct GPKDRGNODE { }
	public struct PROFILEORIGIN { }
	public struct AREA { }

	/// <summary>The native 3-D point (x, y, z).</summary>
	public struct _dPoint3d
	{
		public double x;
		public double y;
		public double z;
	}

	/// <summary>A rainfall library item: a table (periods x durations with intensity rows of 500) or equation records of 5 doubles.</summary>
	public unsafe struct RAINFALL_LIBRARY_ITEM
	{
		public fixed sbyte name[32];
		/// <summary>0 a table, 1 to 3 the equation types I to III.</summary>
		public int type;
		public int periodSize;
		public int durationSize;
		public double* periods;
		public double* durations;
		public double* intensities;
	}

	public struct CURB_DATA
	{
		public double length;
		public double height;
		public double ldep;
		public int ldep_lwr;
		public double ldep_w;
	}

	public struct GRATE_DATA
	{
		public double width;
		public double length;
		public int type;
		public double perim;
		public double area;
		public double clog_factor;
		public double cost;
	}

	/// <summary>An inlet library item: its curb and grate data.</summary>
	public unsafe struct INLET_LIBRARY_ITEM
	{
		public fixed sbyte name[32];
		/// <summary>0 a curb, 1 a grate, 2 a combination inlet.</summary>
		public int type;
		public CURB_DATA CURB;
		public GRATE_DATA GRATE;
	}

	/// <summary>A pipe library item: shape code (featureType), material code, Manning's n and sizes.</summary>
	public unsafe struct PIPE_LIBRARY_ITEM
	{
		public fixed sbyte name[32];
		public int featureType;
		public int material;
		public double manning;
		public double vertical;
		public double span;
		public double topRadius;
		public double bottomRadius;
		public double cornerRadius;
		public double bottomDistance;
	}

	/// <summary>The drainage preferences the library keeps (units: 0 imperial, otherwise metric).</summary>
	public unsafe struct DRAINAGE_PREFERENCES
	{
		public int units;
		public int surveyFeet;
		public int velocityMethod;
		public int indexFrequency;
		public double minimumTc;
		public fixed sbyte version[32];
		public fixed sbyte workingDirectory[256];
		public fixed sbyte libraryFileName[256];
	}

	/// <summary>
	/// The native drainage library's entry points (plain stand-in, see the top of this file).
	/// Result codes follow the library's: zero is success.
	/// </summary>
	internal static unsafe class Module1
	{
		/// <summary>The code every file operation answers: the library is not installed.</summary>
		internal const int LibraryNotInstalled = -1;

		/// <summary>The native module's flag that one "values changed" notice may still be given.</summary>
		internal static bool uv = true;

		internal static string NotInstalledMessage(string fileName)
		{
			return "The Telremex drainage library is not installed here: " + fileName + " was not opened.";
		}

		/// <summary>Starts the library's working state (no file).</summary>
		internal static int gdLibrary_initialize()
		{
			return 0;
		}

		/// <summary>Would open a drainage library file; none is opened here.</summary>
		internal static int gdLibrary_initializeByName(sbyte* libraryFileName)
		{
			string name = libraryFileName == null ? string.Empty : new string(libraryFileName).TrimEnd('\0');
			Trace.WriteLine(NotInstalledMessage(name));
			return LibraryNotInstalled;
		}

		internal static int gdLibrary_close()
		{
			return 0;
		}

		/// <summary>The C runtime's strncpy: copies up to count bytes and pads with zeros.</summary>
		internal static sbyte* strncpy(sbyte* destination, sbyte* source, uint count)
		{
			uint i = 0;
			for (; i < count && source[i] != 0; i++)
				destination[i] = source[i];
			for (; i < count; i++)
				destination[i] = 0;
			return destination;
		}

		/// <summary>Would read the library's drainage preferences; there are none here.</summary>
		internal static int gdPreferences_read(DRAINAGE_PREFERENCES* preferences)
		{
			return LibraryNotInstalled;
		}

		/// <summary>The items of the opened library; with no library open there are none.</summary>
		internal static int gdLibrary_getNumberOfRainfallItems() { return 0; }
		internal static RAINFALL_LIBRARY_ITEM* gdLibrary_getRainfallItem(int index) { throw NoRecord(); }
		internal static int gdLibrary_getNumberOfInletItems() { return 0; }
		internal static INLET_LIBRARY_ITEM* gdLibrary_getInletItem(int index) { throw NoRecord(); }
		internal static int gdLibrary_getNumberOfPipeItems() { return 0; }
		internal static PIPE_LIBRARY_ITEM* gdLibrary_getPipeItem(int index) { throw NoRecord(); }

		internal static int gpkDrgNetwork_getNumberOfNodes(NETWORK* network) { throw NoRecord(); }
		internal static sbyte* gpkDrgNetwork_getNodeName(NETWORK* network, int index) { throw NoRecord(); }
		internal static int gpkDrgNetwork_getNumberOfLinks(NETWORK* network) { throw NoRecord(); }
		internal static sbyte* gpkDrgNetwork_getLinkName(NETWORK* network, int index) { throw NoRecord(); }
		internal static sbyte* gpkDrgNetwork_getName(NETWORK* network) { throw NoRecord(); }
		internal static sbyte* gpkDrgNetwork_getOutlet(NETWORK* network) { throw NoRecord(); }
		internal static int gpkDrgNetwork_getStatus(NETWORK* network) { throw NoRecord(); }
		internal static double gpkDrgNode_getSpreadSegmentSlope(GPKDRGNODE* node, int index) { throw NoRecord(); }
		internal static double gpkDrgNode_getSpreadSegmentNValue(GPKDRGNODE* node, int index) { throw NoRecord(); }
		internal static double gpkDrgNode_getSpreadSegmentWidth(GPKDRGNODE* node, int index) { throw NoRecord(); }
		internal static double gpkDrgNode_getInletWidth(GPKDRGNODE* node) { throw NoRecord(); }

		internal static Exception NoRecord()
		{
			return new InvalidOperationException("The Telremex drainage library is not installed here: it holds no drainage records.");
		}
	}

	/// <summary>The native drainage library's profile entry points (plain stand-in, see the top of this file).</summary>
	internal static unsafe class TelremexDrg
	{
		internal static sbyte* gpkDrgProfile_getName(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static double gpkHydProfileDef_getVerticalScale(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static double gpkHydProfileDef_getHorizontalScale(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static double gpkHydProfileDef_getMaxGridStation(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static double gpkHydProfileDef_getMaxGridElevation(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static double gpkHydProfileDef_getMinGridElevation(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static _dPoint3d* gpkHydProfileDef_getOriginPoint(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static int gpkDrgProfile_getNumberOfNodes(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static sbyte* gpkDrgProfile_getNodeName(PROFILEORIGIN* profile, int index) { throw Module1.NoRecord(); }
		internal static int gpkDrgProfile_getNumberOfLinks(PROFILEORIGIN* profile) { throw Module1.NoRecord(); }
		internal static sbyte* gpkDrgProfile_getLinkName(PROFILEORIGIN* profile, int index) { throw Module1.NoRecord(); }
	}
}
