/*
 * Writes the RainfallRunoff_StormEventID alternative value as the string form of a Guid looked up
 * by the integer source ID. A null source is written as an empty string.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public class LocalStormEventFieldMap : DynamicAlternatorFieldMap
	{

		Dictionary<int, System.Guid> _IdtoGuidDictionary;

		public LocalStormEventFieldMap()
			: base("RainfallRunoff_StormEventID", "RainfallRunoff_StormEventID")
		{
		}

		/// <summary>
		/// Must be set before any non-null value is mapped, otherwise the lookup hits a null
		/// dictionary. An ID missing from the dictionary throws KeyNotFoundException.
		/// </summary>
		public void SetIdToGuidDictionary(Dictionary<int, System.Guid> dict)
		{
			_IdtoGuidDictionary = dict;
		}

		protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
		{
			if (sourceVal != null)
			{
				System.Guid guid = _IdtoGuidDictionary[(int)sourceVal];
				((IEditField)toField).SetValue(toElementID, guid.ToString());
			}
			else
			{
				((IEditField)toField).SetValue(toElementID, string.Empty);
			}
		}
	}
}
