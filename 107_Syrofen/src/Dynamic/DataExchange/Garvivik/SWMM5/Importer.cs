/*
 * Builds storm-sewer elements from a SWMM 5 input file in one pass over its parsed sections:
 * ReadSections first splits the whole file into token rows by section, so the order of sections in
 * the file does not matter. Import then reads the options, coordinates, nodes, vertices, conduits
 * and cross-sections, in an order where each step uses lookups filled by an earlier one. Add and
 * Set write each element and its fields into the data set. Conduits that cannot be placed are
 * collected in m_messages, which each Import clears and HasMessages reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Dynamic.DataExchange.Garvivik.SWMM5
{
	/// <summary>
	/// Reads a SWMM 5 input file into the storm-sewer model (its caller is 204's
	/// ImportSwmm5Action): junctions become manholes, outfalls outfalls, and conduits conduits
	/// between them, with the file's coordinates and vertices as their geometry, the junction's
	/// invert and maximum depth as its invert and ground, and a circular cross-section's first
	/// dimension as the conduit's diameter. Items naming a node the file does not hold are
	/// skipped and told in the user notifications (HasMessages).
	/// </summary>
	public class Importer
	{
		private const string Source = "SWMM5Import";
		private const double FeetPerMetre = 1.0 / 0.3048;

		private readonly DomainNetworkElementInput m_networkInput;
		private readonly SwmmCompatibilityEnum m_compatibility;
		private readonly IList m_messages = new ArrayList();

		public Importer(DomainNetworkElementInput networkInput, SwmmCompatibilityEnum compatibility)
		{
			m_networkInput = networkInput;
			m_compatibility = compatibility;
		}

		/// <summary>True when the last import left notifications (items it could not read).</summary>
		public bool HasMessages
		{
			get { return m_messages.Count > 0; }
		}

		public bool Import(string filename, object ownerWindow, IUserNotificationManager userNotificationManager)
		{
			m_messages.Clear();
			// Every section is in memory before any element is made, so the conduit loop below can
			// look up nodes and vertices no matter where they stand in the file.
			Dictionary<string, List<string[]>> sections = ReadSections(filename);
			IDomainDataSet dataSet = m_networkInput.DomainDataSet;

			// Lengths and elevations of a file in SI flow units are metres; the model keeps feet.
			double lengthFactor = 1.0;
			// A FLOW_UNITS row of CMS, LPS or MLD sets the factor, and no later row sets it back.
			// Example: a junction invert of 30 m becomes 30 / 0.3048 ≈ 98.43 ft. Coordinates and
			// vertices are never scaled.
			foreach (string[] option in Section(sections, "OPTIONS"))
			{
				if (option.Length > 1 && string.Equals(option[0], "FLOW_UNITS", StringComparison.OrdinalIgnoreCase) &&
					Array.IndexOf(new string[] { "CMS", "LPS", "MLD" }, option[1].ToUpperInvariant()) >= 0)
				{
					lengthFactor = FeetPerMetre;
				}
			}

			Dictionary<string, GeometryPoint> coordinates = new Dictionary<string, GeometryPoint>();
			foreach (string[] item in Section(sections, "COORDINATES"))
			{
				if (item.Length > 2)
				{
					// A label listed twice keeps its last point.
					coordinates[item[0]] = new GeometryPoint(Number(item[1]), Number(item[2]));
				}
			}

			// Junctions and outfalls share these maps. An outfall with a junction's label
			// therefore replaces that junction as the target of conduits, though both elements are
			// still created.
			Dictionary<string, int> nodes = new Dictionary<string, int>();
			Dictionary<string, GeometryPoint> nodePoints = new Dictionary<string, GeometryPoint>();
			foreach (string[] item in Section(sections, "JUNCTIONS"))
			{
				double invert = item.Length > 1 ? Number(item[1]) * lengthFactor : 0.0;
				double maxDepth = item.Length > 2 ? Number(item[2]) * lengthFactor : 0.0;
				int id = AddNode(dataSet, DomainElementType.ManholeElementManager, item[0], coordinates, nodes, nodePoints);
				Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", id, invert);
				// Ground is invert plus maximum depth. Example: invert 100 and depth 8 give ground
				// 108.
				Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", id, invert + maxDepth);
			}
			foreach (string[] item in Section(sections, "OUTFALLS"))
			{
				double invert = item.Length > 1 ? Number(item[1]) * lengthFactor : 0.0;
				int id = AddNode(dataSet, DomainElementType.OutfallElementManager, item[0], coordinates, nodes, nodePoints);
				Set(dataSet, DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", id, invert);
			}

			Dictionary<string, List<GeometryPoint>> vertices = new Dictionary<string, List<GeometryPoint>>();
			foreach (string[] item in Section(sections, "VERTICES"))
			{
				if (item.Length > 2)
				{
					if (!vertices.ContainsKey(item[0]))
					{
						vertices[item[0]] = new List<GeometryPoint>();
					}
					// Vertices keep the order they have in the file. This becomes the path of the
					// conduit between its end nodes.
					vertices[item[0]].Add(new GeometryPoint(Number(item[1]), Number(item[2])));
				}
			}

			Dictionary<string, int> conduits = new Dictionary<string, int>();
			DomainElementType conduitType = DomainElementType.ConduitElementManager;
			foreach (string[] item in Section(sections, "CONDUITS"))
			{
				// A row needs a label and two node labels, all known. Otherwise the warning names
				// the conduit (item[0], which every row has) and no element is made.
				if (item.Length < 3 || !nodes.ContainsKey(item[1]) || !nodes.ContainsKey(item[2]))
				{
					m_messages.Add(new StandardUserNotification((int)conduitType, NotificationLevel.Warning,
						MessageKeys.SwmmMissingNodeReference.ToString(), Source, -1, "", -1, new object[] { item[0] }));
					continue;
				}
				// A label used twice creates two conduits; cross-sections then reach only the
				// later one, through the conduits map.
				int id = Add(dataSet, conduitType, item[0]);
				List<GeometryPoint> points = new List<GeometryPoint>();
				points.Add(nodePoints[item[1]]);
				if (vertices.ContainsKey(item[0]))
				{
					points.AddRange(vertices[item[0]]);
				}
				points.Add(nodePoints[item[2]]);
				Set(dataSet, conduitType, "HmiDataSetGeometry", "HMIGeometry", id, points.ToArray());
				Set(dataSet, conduitType, "HMIDataSetTopology", "HMITopologyStartNodeID", id, nodes[item[1]]);
				Set(dataSet, conduitType, "HMIDataSetTopology", "HMITopologyStopNodeID", id, nodes[item[2]]);
				// The file's conduits meet their nodes' inverts (offsets are not read).
				Set(dataSet, conduitType, "Physical", "Physical_SetInvertToUpstream", id, true);
				Set(dataSet, conduitType, "Physical", "Physical_SetInvertToDownstream", id, true);
				if (item.Length > 4)
				{
					// The fifth token of the row is read as Manning's n, with no unit scaling.
					Set(dataSet, conduitType, "Physical", "Physical_ManningsN", id, Number(item[4]));
				}
				conduits[item[0]] = id;
			}

			foreach (string[] item in Section(sections, "XSECTIONS"))
			{
				// Only CIRCULAR shapes are read, and only for conduits made above; any other shape
				// leaves the diameter unset.
				if (item.Length > 2 && conduits.ContainsKey(item[0]) && string.Equals(item[1], "CIRCULAR", StringComparison.OrdinalIgnoreCase))
				{
					Set(dataSet, conduitType, "Physical", "ConduitDiameter", conduits[item[0]], Number(item[2]) * lengthFactor);
				}
			}

			// HasMessages reflects the warnings even when no manager is given to receive them.
			if (m_messages.Count > 0 && userNotificationManager != null)
			{
				userNotificationManager.AddRange(m_messages);
			}
			// True when at least one node or conduit was created, even if some conduits were
			// skipped.
			return nodes.Count > 0 || conduits.Count > 0;
		}

		private int AddNode(IDomainDataSet dataSet, DomainElementType type, string label, Dictionary<string, GeometryPoint> coordinates,
			Dictionary<string, int> nodes, Dictionary<string, GeometryPoint> nodePoints)
		{
			int id = Add(dataSet, type, label);
			// A node without coordinates is placed at (0, 0). Conduits ending at it start or stop
			// there too.
			GeometryPoint point = coordinates.ContainsKey(label) ? coordinates[label] : new GeometryPoint(0, 0);
			Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, point);
			nodes[label] = id;
			nodePoints[label] = point;
			return id;
		}

		private static int Add(IDomainDataSet dataSet, DomainElementType type, string label)
		{
			IDomainElementManager manager = dataSet.DomainElementManager((int)type);
			int id = manager.Add();
			manager.Element(id).Label = label;
			// A new element is marked active in the active topology alternative so that it takes
			// part in the network.
			Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
			return id;
		}

		private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
		{
			((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
		}

		private static double Number(string text)
		{
			double value;
			// Parsing uses the invariant culture, and any text it cannot parse counts as 0.
			// Example: "1,5" gives 0, not 1.5.
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
		}

		private static List<string[]> Section(Dictionary<string, List<string[]>> sections, string name)
		{
			List<string[]> items;
			// A missing section yields an empty list, so its loop in Import does nothing.
			return sections.TryGetValue(name, out items) ? items : new List<string[]>();
		}

		/// <summary>The file's items by section name; comments (after ';') and blank lines are dropped.</summary>
		private static Dictionary<string, List<string[]>> ReadSections(string filename)
		{
			// Section names match without regard to case, and a repeated header appends to the
			// list already made.
			Dictionary<string, List<string[]>> sections = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
			List<string[]> current = null;
			foreach (string rawLine in File.ReadAllLines(filename))
			{
				// Anything after the first ';' is dropped, even inside a token.
				int comment = rawLine.IndexOf(';');
				string line = (comment >= 0 ? rawLine.Substring(0, comment) : rawLine).Trim();
				if (line.Length == 0)
				{
					continue;
				}
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					string name = line.Substring(1, line.Length - 2).Trim();
					if (!sections.TryGetValue(name, out current))
					{
						current = new List<string[]>();
						sections[name] = current;
					}
					continue;
				}
				// Rows before the first header have no section and are ignored.
				if (current != null)
				{
					// Splitting on spaces and tabs with empty entries removed means a non-blank
					// line always has at least one token.
					current.Add(line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
				}
			}
			return sections;
		}
	}
}
