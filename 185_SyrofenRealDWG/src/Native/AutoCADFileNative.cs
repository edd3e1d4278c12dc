// Stand-in for the native half of Syrofen.RealDWG (AutoCADFileNative and the CS_tmpMethods entry points),
// which read drawings through the outside RealDWG library. That library can't be had and no served
// package reads drawings, so this half is written in C#: it reads ASCII DXF files (the ENTITIES section:
// POINT, INSERT, TEXT, MTEXT, LINE, LWPOLYLINE, POLYLINE with its VERTEX records); a DWG or binary DXF file
// does not open. Hatches are not read: areas are the closed polylines (TreatClosedPolylinesAsPolygons).
// The Rectangle and Points kinds, which no caller asks for, hold no records. A block reference (INSERT) is a
// point whose text is its block name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Syrofen.RealDWG
{
	/// <summary>The native object: an unmanaged block holding the handle of its managed drawing.</summary>
	internal struct AutoCADFileNative
	{
		/// <summary>
		/// A GCHandle to the DxfDrawing, stored as an IntPtr because unmanaged memory can't hold a
		/// managed reference; the handle both finds the drawing and keeps it alive until
		/// AutoCADFileNative_delete frees it.
		/// </summary>
		public IntPtr Drawing;
	}

	/// <summary>
	/// Each entry point finds the DxfDrawing through Of and forwards to it; the record getters read
	/// the drawing's current record, which setEntityType and the move calls steer.
	/// </summary>
	internal static unsafe class CS_tmpMethods
	{
		public static AutoCADFileNative* AutoCADFileNative_new( bool isMatchingRealDWGEnv )
		{
			// The block lives on the unmanaged heap and must be given back through
			// AutoCADFileNative_delete, which frees both the handle and the block.
			AutoCADFileNative* native = (AutoCADFileNative*) Marshal.AllocHGlobal(sizeof(AutoCADFileNative)).ToPointer();
			native->Drawing = GCHandle.ToIntPtr(GCHandle.Alloc(new DxfDrawing()));
			return native;
		}

		public static void AutoCADFileNative_delete( AutoCADFileNative* native )
		{
			// The handle is freed before the block because it is read from the block; the pointer
			// must not be used afterwards.
			GCHandle.FromIntPtr(native->Drawing).Free();
			Marshal.FreeHGlobal(new IntPtr(native));
		}

		private static DxfDrawing Of( AutoCADFileNative* native )
		{
			return (DxfDrawing) GCHandle.FromIntPtr(native->Drawing).Target;
		}

		// A DXF file needs no library files, so the reader is ready whatever the folder.
		public static bool AutoCADFileNative_initializeRealDWG( AutoCADFileNative* native, char* directory ) { return true; }

		public static bool AutoCADFileNative_openFile( AutoCADFileNative* native, char* filename ) { return Of(native).Open(new string(filename)); }
		public static bool AutoCADFileNative_openFileForDrawing( AutoCADFileNative* native, char* filename ) { return Of(native).Open(new string(filename)); }
		public static void AutoCADFileNative_closeFile( AutoCADFileNative* native ) { Of(native).Close(); }
		/// <summary>
		/// Open sets Entities only after a whole file has been read, and Close clears it, so this
		/// is false after a failed open.
		/// </summary>
		public static bool AutoCADFileNative_isOpen( AutoCADFileNative* native ) { return Of(native).Entities != null; }

		public static void AutoCADFileNative_setEntityType( AutoCADFileNative* native, int val ) { Of(native).SetEntityType((ACADEntityType) val); }
		public static int AutoCADFileNative_getEntityType( AutoCADFileNative* native ) { return (int) Of(native).EntityType; }
		public static int AutoCADFileNative_getPosition( AutoCADFileNative* native ) { return Of(native).Position; }
		public static void AutoCADFileNative_moveFirst( AutoCADFileNative* native ) { Of(native).Position = 0; }
		/// <summary>
		/// Position may run past either end: Current is then null, isEof reports true and the
		/// record getters fall back to DxfEntity.None.
		/// </summary>
		public static void AutoCADFileNative_moveNext( AutoCADFileNative* native ) { Of(native).Position++; }
		public static void AutoCADFileNative_movePrevious( AutoCADFileNative* native ) { Of(native).Position--; }
		public static bool AutoCADFileNative_isEof( AutoCADFileNative* native ) { return Of(native).Current == null; }

		/// <summary>
		/// Each count runs Select over all entities afresh, whatever the current entity type and
		/// cursor; the polygon count is zero unless TreatClosedPolylinesAsPolygons is on.
		/// </summary>
		public static int AutoCADFileNative_getPointCount( AutoCADFileNative* native ) { return Of(native).Select(ACADEntityType.Point).Count; }
		public static int AutoCADFileNative_getLineCount( AutoCADFileNative* native ) { return Of(native).Select(ACADEntityType.Polyline).Count; }
		public static int AutoCADFileNative_getPolygonCount( AutoCADFileNative* native ) { return Of(native).Select(ACADEntityType.Area).Count; }
		public static int AutoCADFileNative_getAnnotationCount( AutoCADFileNative* native ) { return Of(native).Select(ACADEntityType.Text).Count; }
		public static bool AutoCADFileNative_getTreatClosedPolylinesAsPolygons( AutoCADFileNative* native ) { return Of(native).TreatClosedPolylinesAsPolygons; }
		public static void AutoCADFileNative_setTreatClosedPolylinesAsPolygons( AutoCADFileNative* native, bool value ) { Of(native).TreatClosedPolylinesAsPolygons = value; }

		/// <summary>
		/// Each call walks every entity again to find one coordinate of the extent.
		/// </summary>
		public static double AutoCADFileNative_getExtentMinX( AutoCADFileNative* native ) { return Of(native).Extent(0); }
		public static double AutoCADFileNative_getExtentMinY( AutoCADFileNative* native ) { return Of(native).Extent(1); }
		public static double AutoCADFileNative_getExtentMaxX( AutoCADFileNative* native ) { return Of(native).Extent(2); }
		public static double AutoCADFileNative_getExtentMaxY( AutoCADFileNative* native ) { return Of(native).Extent(3); }

		/// <summary>
		/// Past the end the getters read DxfEntity.None, so they return its defaults (zero
		/// coordinates, layer "0", colour 256, no parts) instead of failing.
		/// </summary>
		private static DxfEntity Entity( AutoCADFileNative* native ) { return Of(native).Current ?? DxfEntity.None; }

		public static double AutoCADFileNative_getPointX( AutoCADFileNative* native ) { return Entity(native).X; }
		public static double AutoCADFileNative_getPointY( AutoCADFileNative* native ) { return Entity(native).Y; }
		public static double AutoCADFileNative_getPointZ( AutoCADFileNative* native ) { return Entity(native).Z; }
		public static bool AutoCADFileNative_getIsBlockReference( AutoCADFileNative* native ) { return Entity(native).Kind == "INSERT"; }
		public static int AutoCADFileNative_getColorIndex( AutoCADFileNative* native ) { return Entity(native).Color; }
		public static double AutoCADFileNative_getThickness( AutoCADFileNative* native ) { return Entity(native).Thickness; }
		public static double AutoCADFileNative_getElevation( AutoCADFileNative* native ) { return Entity(native).Z; }
		public static double AutoCADFileNative_getTextHeight( AutoCADFileNative* native ) { return Entity(native).TextHeight; }
		public static double AutoCADFileNative_getTextWidth( AutoCADFileNative* native ) { return Entity(native).TextWidth; }
		public static double AutoCADFileNative_getRotation( AutoCADFileNative* native ) { return Entity(native).Rotation; }
		/// <summary>
		/// TEXT group 71 flags: bit 2 is backward text, read as mirrored in X, and bit 4 is
		/// upside-down, read as mirrored in Y; a value of 6 sets both.
		/// </summary>
		public static bool AutoCADFileNative_getTextIsMirroredInX( AutoCADFileNative* native ) { return (Entity(native).TextFlags & 2) != 0; }
		public static bool AutoCADFileNative_getTextIsMirroredInY( AutoCADFileNative* native ) { return (Entity(native).TextFlags & 4) != 0; }
		public static int AutoCADFileNative_getPartCount( AutoCADFileNative* native ) { return Entity(native).Parts.Count; }

		public static int AutoCADFileNative_getPartPointCount( AutoCADFileNative* native, int part )
		{
			List<double[]> points = Part(native, part);
			// -1 marks a part index outside the record's parts, which GetPartData turns into null;
			// a part without points gives 0.
			return points == null ? -1 : points.Count;
		}
		public static double AutoCADFileNative_getPartPointX( AutoCADFileNative* native, int part, int index ) { return Part(native, part)[index][0]; }
		public static double AutoCADFileNative_getPartPointY( AutoCADFileNative* native, int part, int index ) { return Part(native, part)[index][1]; }

		private static List<double[]> Part( AutoCADFileNative* native, int part )
		{
			List<List<double[]>> parts = Entity(native).Parts;
			// Any index below zero or at or past the part count gives null.
			return part >= 0 && part < parts.Count ? parts[part] : null;
		}

		// Strings are handed out as unmanaged copies, which the caller gives back through releaseACHARMemory.
		public static char* AutoCADFileNative_getLayerName( AutoCADFileNative* native ) { return Copy(Entity(native).Layer); }
		public static char* AutoCADFileNative_getLinetypeName( AutoCADFileNative* native ) { return Copy(Entity(native).Linetype); }
		public static char* AutoCADFileNative_getText( AutoCADFileNative* native ) { return Copy(Entity(native).Text); }
		public static char* AutoCADFileNative_getHandle( AutoCADFileNative* native ) { return Copy(Entity(native).Handle); }
		/// <summary>
		/// Frees a copy made by Copy; a null pointer reaches FreeHGlobal as zero, which it ignores.
		/// </summary>
		public static void AutoCADFileNative_releaseACHARMemory( AutoCADFileNative* native, char* value ) { Marshal.FreeHGlobal(new IntPtr(value)); }

		private static char* Copy( string value )
		{
			// StringToHGlobalUni makes a null-terminated UTF-16 copy; a null string gives a null
			// pointer, not an empty copy, so callers must check for null.
			return value == null ? null : (char*) Marshal.StringToHGlobalUni(value).ToPointer();
		}
	}

	/// <summary>One drawing entity as read from the DXF file.</summary>
	internal sealed class DxfEntity
	{
		/// <summary>
		/// One shared empty record, returned for every lookup past the end, so its fields must stay
		/// unchanged.
		/// </summary>
		public static readonly DxfEntity None = new DxfEntity();

		public string Kind = string.Empty;
		public string Handle, Layer = "0", Linetype = "BYLAYER", Text;
		/// <summary>
		/// 256 is the DXF colour number for BYLAYER, the value an entity has without group 62.
		/// </summary>
		public int Color = 256, Flags, TextFlags;
		public double X, Y, Z, Thickness, TextHeight, TextWidth = 1.0, Rotation;
		/// <summary>
		/// LINE, LWPOLYLINE and POLYLINE get exactly one part when created, each point an {x, y, z}
		/// array; every other kind keeps an empty list.
		/// </summary>
		public List<List<double[]>> Parts = new List<List<double[]>>();

		/// <summary>
		/// Group 70 bit 1 marks a closed polyline, and fewer than three points enclose no area, so
		/// a closed two-vertex polyline is not closed here.
		/// </summary>
		public bool IsClosed { get { return (Flags & 1) != 0 && Parts.Count > 0 && Parts[0].Count > 2; } }
	}

	/// <summary>An open DXF drawing, its entities and the cursor over the records of one entity type.</summary>
	internal sealed class DxfDrawing
	{
		public List<DxfEntity> Entities;
		public ACADEntityType EntityType = ACADEntityType.Point;
		public int Position;
		private bool m_treatClosedPolylinesAsPolygons;
		/// <summary>
		/// The cached selection for EntityType that the cursor walks; SetEntityType, the
		/// TreatClosedPolylinesAsPolygons setter, Open and Close rebuild it.
		/// </summary>
		private List<DxfEntity> m_records = new List<DxfEntity>();

		public bool TreatClosedPolylinesAsPolygons
		{
			get { return m_treatClosedPolylinesAsPolygons; }
			// The Area selection depends on this flag, so the records are rebuilt, but Position is
			// kept as it is.
			set { m_treatClosedPolylinesAsPolygons = value; m_records = Select(EntityType); }
		}

		public DxfEntity Current
		{
			get { return Position >= 0 && Position < m_records.Count ? m_records[Position] : null; }
		}

		public void SetEntityType( ACADEntityType type )
		{
			EntityType = type;
			m_records = Select(type);
			// The cursor restarts at the first record; Open and Close call this to rebuild the
			// records for the type already chosen.
			Position = 0;
		}

		public List<DxfEntity> Select( ACADEntityType type )
		{
			List<DxfEntity> records = new List<DxfEntity>();
			if (Entities == null)
			{
				return records;
			}
			foreach (DxfEntity entity in Entities)
			{
				// A closed line-type entity passes both the Polyline test and, with the flag on,
				// the Area test, so it is listed under both kinds.
				bool line = entity.Kind == "LINE" || entity.Kind == "LWPOLYLINE" || entity.Kind == "POLYLINE";
				if ((type == ACADEntityType.Point && (entity.Kind == "POINT" || entity.Kind == "INSERT"))
					|| (type == ACADEntityType.Text && (entity.Kind == "TEXT" || entity.Kind == "MTEXT"))
					|| (type == ACADEntityType.Polyline && line)
					|| (type == ACADEntityType.Area && line && TreatClosedPolylinesAsPolygons && entity.IsClosed))
				{
					records.Add(entity);
				}
			}
			return records;
		}

		/// <summary>The extent of all entities: 0 min X, 1 min Y, 2 max X, 3 max Y.</summary>
		public double Extent( int which )
		{
			// The minima start at MaxValue and the maxima at MinValue so the first point sets all
			// four; with no entities the minimum stays above the maximum and 0.0 is returned.
			double[] extent = { double.MaxValue, double.MaxValue, double.MinValue, double.MinValue };
			foreach (DxfEntity entity in Entities ?? new List<DxfEntity>())
			{
				// Each entity adds its X, Y and every part point: a POINT at (1, 2) and a LINE
				// from (5, -3) to (4, 0) give min (1, -3) and max (5, 2).
				List<double[]> points = new List<double[]> { new[] { entity.X, entity.Y } };
				entity.Parts.ForEach(points.AddRange);
				foreach (double[] point in points)
				{
					extent[0] = Math.Min(extent[0], point[0]);
					extent[1] = Math.Min(extent[1], point[1]);
					extent[2] = Math.Max(extent[2], point[0]);
					extent[3] = Math.Max(extent[3], point[1]);
				}
			}
			return extent[0] > extent[2] ? 0.0 : extent[which];
		}

		public void Close()
		{
			Entities = null;
			SetEntityType(EntityType);
		}

		/// <summary>Reads the file's entities; false (and closed) for a missing, DWG or binary DXF file.</summary>
		public bool Open( string filename )
		{
			// Closing first means a failed open leaves no entities and no records.
			Close();
			if (!File.Exists(filename))
			{
				return false;
			}
			string[] lines = File.ReadAllLines(filename);
			// Fewer than two lines hold no group code and value pair.
			if (lines.Length < 2)
			{
				return false;
			}

			List<DxfEntity> entities = new List<DxfEntity>();
			bool inEntities = false;
			DxfEntity entity = null, polyline = null;
			// Group codes and values alternate line by line; a last unpaired line is ignored.
			for (int i = 0; i + 1 < lines.Length; i += 2)
			{
				int code;
				if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
				{
					// A code line that isn't an integer, as in a DWG or binary DXF file, ends the
					// read with the drawing closed.
					return false;
				}
				string value = lines[i + 1].Trim();
				if (code == 0)
				{
					if (value == "ENDSEC")
					{
						inEntities = false;
					}
					// Every group 0 clears entity, so the codes after ENDSEC, SEQEND or ATTRIB are
					// skipped by the entity == null branch below.
					entity = null;
					if (inEntities)
					{
						if (value == "VERTEX" && polyline != null)
						{
							// A vertex adds its point to the polyline it follows.
							entity = new DxfEntity { Kind = value };
							// The vertex adds a zero point to the polyline's single part; its
							// later 10, 20 and 30 codes fill that point.
							polyline.Parts[0].Add(new double[3]);
						}
						else if (value == "SEQEND" || value == "ATTRIB")
						{
							// SEQEND ends the run of vertices; ATTRIB keeps the polyline and, with
							// entity null, its own codes are skipped.
							polyline = value == "SEQEND" ? null : polyline;
						}
						else
						{
							entity = new DxfEntity { Kind = value };
							// Any other record ends a vertex run, and only a POLYLINE opens a new
							// one.
							polyline = value == "POLYLINE" ? entity : null;
							if (value == "LINE" || value == "LWPOLYLINE" || value == "POLYLINE")
							{
								entity.Parts.Add(new List<double[]>());
							}
							entities.Add(entity);
						}
					}
					continue;
				}
				if (entity == null)
				{
					// A section name is group 2 right after the 0/SECTION pair, so lines[i - 1] is
					// the SECTION value; only ENTITIES starts the reading of records.
					if (code == 2 && value == "ENTITIES" && i > 0 && lines[i - 1].Trim() == "SECTION")
					{
						inEntities = true;
					}
					continue;
				}
				if (entity.Kind == "VERTEX")
				{
					// The codes of a VERTEX record fill the last point that its group 0 added.
					double[] vertex = polyline.Parts[0][polyline.Parts[0].Count - 1];
					if (code == 10 || code == 20 || code == 30)
					{
						// code / 10 - 1 maps 10, 20 and 30 to the indexes 0, 1 and 2.
						vertex[code / 10 - 1] = Number(value);
					}
					continue;
				}
				Read(entity, code, value);
			}
			foreach (DxfEntity read in entities)
			{
				// A LINE, or a 3D POLYLINE (group 70 bit 8), takes its elevation from its first
				// point; a 2D POLYLINE or LWPOLYLINE keeps the Z read from group 30 or 38.
				if (read.Parts.Count > 0 && read.Parts[0].Count > 0 && (read.Kind == "LINE" || (read.Kind == "POLYLINE" && (read.Flags & 8) != 0)))
				{
					read.Z = read.Parts[0][0][2];
				}
				if (read.Parts.Count > 0 && read.Parts[0].Count > 0)
				{
					// X and Y become the first point, so the point getters and Extent see where
					// the line starts.
					read.X = read.Parts[0][0][0];
					read.Y = read.Parts[0][0][1];
				}
			}
			// Entities is set only once the whole file is read, which is when isOpen turns true.
			Entities = entities;
			SetEntityType(EntityType);
			return true;
		}

		private static void Read( DxfEntity entity, int code, string value )
		{
			List<double[]> points = entity.Parts.Count > 0 ? entity.Parts[0] : null;
			switch (code)
			{
				case 1: entity.Text = value; break;
				// Group 2 of an INSERT is its block name, kept as the point's text.
				case 2: if (entity.Kind == "INSERT") entity.Text = value; break;
				case 3: entity.Text = value + entity.Text; break;
				case 5: entity.Handle = value; break;
				case 6: entity.Linetype = value; break;
				case 8: entity.Layer = value; break;
				case 62: entity.Color = (int) Number(value); break;
				case 39: entity.Thickness = Number(value); break;
				case 38: entity.Z = Number(value); break;
				case 40: entity.TextHeight = Number(value); break;
				case 41: entity.TextWidth = Number(value); break;
				// MTEXT gives its angle in radians and TEXT in degrees, so MTEXT is turned into
				// degrees: 1.5708 becomes about 90.0.
				case 50: entity.Rotation = entity.Kind == "MTEXT" ? Number(value) * 180.0 / Math.PI : Number(value); break;
				case 70: entity.Flags = (int) Number(value); break;
				// Only TEXT reads group 71 as generation flags; MTEXT uses that code for its
				// attachment point.
				case 71: if (entity.Kind == "TEXT") entity.TextFlags = (int) Number(value); break;
				case 10:
					// A POLYLINE's own 10/20 point is not a vertex; its points come from the
					// VERTEX records.
					if (entity.Kind == "POLYLINE") break;
					// Each group 10 starts a new LWPOLYLINE vertex, so a group 20 sets the Y of
					// the vertex started by the 10 before it.
					if (entity.Kind == "LWPOLYLINE") { points.Add(new double[3]); points[points.Count - 1][0] = Number(value); }
					else if (points != null) { if (points.Count == 0) points.Add(new double[3]); points[0][0] = Number(value); }
					else entity.X = Number(value);
					break;
				case 20:
					if (entity.Kind == "POLYLINE") break;
					if (entity.Kind == "LWPOLYLINE") points[points.Count - 1][1] = Number(value);
					else if (points != null) points[0][1] = Number(value);
					else entity.Y = Number(value);
					break;
				case 30:
					// Group 30 gives a LINE its start Z and a POLYLINE or point-like entity its Z;
					// an LWPOLYLINE's group 30 is not used.
					if (points != null && entity.Kind == "LINE") points[0][2] = Number(value);
					else if (points == null || entity.Kind == "POLYLINE") entity.Z = Number(value);
					break;
				case 11:
				case 21:
				case 31:
					if (entity.Kind == "LINE")
					{
						if (points.Count < 2) points.Add(new double[3]);
						// Groups 11, 21 and 31 fill the LINE's second point, the end, at indexes
						// 0, 1 and 2.
						points[1][code / 10 - 1] = Number(value);
					}
					break;
			}
		}

		private static double Number( string value )
		{
			// The invariant culture reads "1.5" the same under any locale; a value that isn't a
			// number throws FormatException out of Open.
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
