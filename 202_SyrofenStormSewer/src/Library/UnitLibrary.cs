/*
 * Converts unit objects into list entries and indices, and reads a project's unit system and flow
 * display unit from its numeric presentation settings.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Library
{
	public class UnitLibrary
	{
		#region Static Methods

		public static IList DimensionListToDictionary(IList alist)
		{
			IList al = new System.Collections.ArrayList(alist.Count);

			// Each entry pairs the unit's label with its integer unit index; an item that is not a
			// Unit throws InvalidCastException from the foreach cast.
			foreach(Unit dimension in alist)
			{
				al.Add(new DictionaryEntryEx(	dimension.Label,
												(int) UnitConversionManager.Current.UnitIndexFor(dimension),
												DictionaryEntryExStringType.DisplayString ));
			}

			return al;
		}
		public static UnitSystem DetermineUnitSystem(IProject project)
		{
			// The unit system comes from the display unit of the coordinate presentation, so
			// changing that unit changes the result.
			return project.NumericPresentationManager[ "coordinate" ].DisplayUnit.UnitSystem;
		}

		public static UnitConversionManager.UnitIndex DetermineFlowReportingUnit(IProject project)
		{
			return UnitConversionManager.Current.UnitIndexFor(project.NumericPresentationManager[ "flow" ].DisplayUnit);
		}

		/// <summary>
		/// Any unit system other than Si maps to UsCustomary.
		/// </summary>
		public static UnitConversionManager.UnitSystemIndex DetermineUnitSystemIndex(IProject project)
		{
			if (DetermineUnitSystem(project) == UnitSystem.Si)
			{
				return UnitConversionManager.UnitSystemIndex.Si;
			}

			return UnitConversionManager.UnitSystemIndex.UsCustomary;
		}
		#endregion

	}
}
