/*
 * Holds the C-coefficient and area rows of a catchment on top of CAreaDataList, and adds
 * hand-written binary persistence and input checks. Write emits the row count, then each row's
 * description, area and coefficient, then the list's total area, composite C and adjusted area.
 * Read consumes exactly that order, rebuilding rows through the base Add and then assigning the
 * stored totals. Validate only reports problems as notifications and changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Common.Hydrology
{
	public class CAreaDataCollection : Syrofen.Domain.StormSewer.CAreaDataList, ICAreaDataCollection
	{
		#region constructors

		public CAreaDataCollection()
			: base()
		{
		}

		public CAreaDataCollection(IEnumerable<ICAreaData> collection) :
			base(collection)
		{
		}

		public CAreaDataCollection(int capacity) :
			base(capacity)
		{
		}

		#endregion

		// binary serialization does not support inheritance.  Serialize manually
		#region serialization

		public void Write(BinaryWriter writer, long position)
		{
			// The field order written here is the contract Read depends on; changing one side
			// without the other shifts every later value.
			writer.Write(base.Count);
			for (int i = 0; i < base.Count; i++)
			{
				writer.Write(base[i].SoilSurfaceDescription);
				writer.Write(base[i].Area);
				writer.Write(base[i].CCoefficient);
			}

			writer.Write(base.TotalArea);
			writer.Write(base.CompositeC);
			writer.Write(base.AdjustedArea);
		}

		public void Read(BinaryReader reader, long position)
		{
			// Read expects an empty collection, because row i is addressed by its loop index right
			// after being added.
			int count = reader.ReadInt32();

			for (int i = 0; i < count; i++)
			{
				string temp = reader.ReadString();
				double area = reader.ReadDouble();
				double coefficient = reader.ReadDouble();

				// The base Add takes the coefficient first and the area second, the reverse of the
				// order they sit in the stream.
				base.Add(coefficient, area);

				base[i].SoilSurfaceDescription = temp;
			}

			// The stored totals are assigned after all rows exist, so the saved values are the
			// ones left in place.
			base.TotalArea = reader.ReadDouble();
			base.CompositeC = reader.ReadDouble();
			base.AdjustedArea = reader.ReadDouble();
		}

		#endregion


		/// <summary>
		/// Returns an empty list when every row passes; one row can produce two errors, e.g. C =
		/// 1.2 with area 0.
		/// </summary>
		public IList<IUserNotification> Validate(string fieldLabel, int elementTypeID, int id, int scenarioID)
		{
			IList<IUserNotification> notifications = new List<IUserNotification>();

			//There needs to be at least one row in the collection
			if (Count == 0)
			{
				// An empty table gets this single error, with the required minimum of 1 and the
				// field label as message arguments.
				notifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error,
					HHSolverValidationMessages.TableNoItem,
					StormwaterConstants.SourceFileForValidation, id, string.Empty, scenarioID,
					new object[] { 1, fieldLabel }, new Unit[] { Unit.None, Unit.None }, new string[2]));
			}

			for (int i = 0; i < Count; ++i)
			{
				ICAreaData data = base[i];
				double CCoefficient = data.CCoefficient;
				double area = data.Area;

				// The accepted range is 0 to 1 inclusive, so exactly 0 or 1 passes.
				if (CCoefficient < 0 || CCoefficient > 1)
				{
					notifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error,
						HHSolverValidationMessages.CatchmentCAreaCCoefficientInvalid.ToString(), StormwaterConstants.SourceFileForValidation, id, string.Empty, scenarioID,
						new object[] { CCoefficient, 0.0, 1.0 }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit },
						new string[] { "coefficient", "coefficient", "coefficient" }));
				}

				// Zero area is rejected as well as negative area.
				if (area <= 0)
				{
					notifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error,
						HHSolverValidationMessages.CatchmentCAreaAreaInvalid.ToString(), StormwaterConstants.SourceFileForValidation, id, string.Empty, scenarioID,
						new object[] { area, 0.0 }, new Unit[] { Unit.Acres, Unit.Acres },
						new string[] { "area_medium", "area_medium" }));
				}
			}

			return notifications;
		}
	}
}
