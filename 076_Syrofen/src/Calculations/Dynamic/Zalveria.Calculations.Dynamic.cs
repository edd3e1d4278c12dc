/*
 * Extends DWNetworkParser with five lookup tables keyed by catch basin id: gutter spread, gutter
 * depth, ditch top width, ditch depth and inflow. The constructor creates the tables empty, and
 * the getters return the same instances on every call. Callers therefore fill the tables through
 * the returned references, and later readers see those entries.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.GVFSolver;

namespace Syrofen.Calculations.Dynamic {
	/// <summary>
	/// Adds per-catch-basin result tables on top of the base parser; the values are stored as
	/// objects keyed by element id.
	/// </summary>
	public class DWExtendedStateNetworkParser : DWNetworkParser {
		#region Fields
		IHmIDToObjectDictionary m_CatchBasinIdToGutterSpreads = null;
		IHmIDToObjectDictionary m_CatchBasinIdToGutterDepths = null;
		IHmIDToObjectDictionary m_CatchBasinIdToDitchTopWidths = null;
		IHmIDToObjectDictionary m_CatchBasinIdToDitchDepths = null;
		IHmIDToObjectDictionary m_CatchBasinIdToInflows = null;
		#endregion
		/// <summary>
		/// Every table exists from construction onward, so none of the getters returns null.
		/// </summary>
		public DWExtendedStateNetworkParser() {
			m_CatchBasinIdToGutterSpreads = new HmIDToObjectHashtable();
			m_CatchBasinIdToGutterDepths = new HmIDToObjectHashtable();
			m_CatchBasinIdToDitchTopWidths = new HmIDToObjectHashtable();
			m_CatchBasinIdToDitchDepths = new HmIDToObjectHashtable();
			m_CatchBasinIdToInflows = new HmIDToObjectHashtable();
		}
		#region Properties
		/// <summary>
		/// Returns the live table rather than a copy, so callers add and read entries directly.
		/// </summary>
		public IHmIDToObjectDictionary CatchBasinIdToGutterSpreads {
			get {
				return m_CatchBasinIdToGutterSpreads;
				}
			}
		public IHmIDToObjectDictionary CatchBasinIdToGutterDepths {
			get {
				return m_CatchBasinIdToGutterDepths;
				}
			}
		public IHmIDToObjectDictionary CatchBasinIdToDitchTopWidths {
			get {
				return m_CatchBasinIdToDitchTopWidths;
				}
			}
		public IHmIDToObjectDictionary CatchBasinIdToDitchDepths {
			get {
				return m_CatchBasinIdToDitchDepths;
				}
			}
		public IHmIDToObjectDictionary CatchBasinIdToInflows {
			get {
				return m_CatchBasinIdToInflows;
				}
			}
		#endregion
		}
}
