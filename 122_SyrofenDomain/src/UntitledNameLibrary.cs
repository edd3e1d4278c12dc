/*
 * Builds a label for a new element from the type name, " - " and the lowest positive number that
 * no element of the manager already uses as its label. CalcNextUntitledName fetches the ID list
 * once. For each candidate, DoesNameExist scans every element's label using case-sensitive
 * equality.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;


namespace Syrofen.Domain
{
	/// <summary>
	/// UntitledNameLibrary is a collection of methods designed to ensure that name generation for new elements remains
	/// consistent across the hydraulics library.
	/// </summary>
	public struct UntitledNameLibrary
	{
		public static string NewElementLabel(string typeName, IModelingElementManager manager)
		{
			return CalcNextUntitledName(manager, typeName + " - ");
		}

		private static bool DoesNameExist(IModelingElementManager aManager, 
			string aName, 
			IList aElementIDs)
		{
			bool nameExists = false;
			for (int i = 0; i < aElementIDs.Count; i++)
			{
				IModelingElement element = aManager.Element((int)aElementIDs[i]);
				if (element.Label == aName) 
				{
					nameExists = true;
					break;
				}
			}
			return nameExists;
		}

		private static string CalcNextUntitledName(IModelingElementManager aManager, string aStartName)
		{
			int i = 1;
			string result = aStartName + i.ToString(CultureInfo.InvariantCulture);

			IList elementIDs = aManager.ElementIDs();
			// Example: with labels "Pipe - 1" and "Pipe - 3" already present, "Pipe - 1" is taken,
			// so the loop stops at "Pipe - 2". Numbers freed by deleted elements are reused.
			while (DoesNameExist(aManager, result, elementIDs))
			{
				result = aStartName + (++i).ToString(CultureInfo.InvariantCulture);
			}
			return result;
		}
	}
}
