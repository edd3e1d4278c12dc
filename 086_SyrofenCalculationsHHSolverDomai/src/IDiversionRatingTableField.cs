/*
 * Editable unitized column of a diversion rating table, tied to one outfall by ID and label, with
 * a get-only Guid, a numeric formatter name and a settable storage unit.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDiversionRatingTableField : Syrofen.Support.Support.IEditField, Syrofen.Domain.IUnitizedField
	{
		Guid Guid
		{
			get;
		}

		int OutfallID
		{
			get;
			set;
		}
		string OutfallLabel
		{
			get;
			set;
		}

		string NumericFormatterName
		{
			get;
		}

		UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get;
			set;
		}
	}
}
