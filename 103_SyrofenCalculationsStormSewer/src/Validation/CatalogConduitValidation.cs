using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Validation
{
	/// <summary>
	/// The notifications of a catalog conduit's data that the catalog conduit reader gives (its
	/// callers are 103's CatalogConduitDataReader through ICatalogConduitValidation):
	/// pipe arch sizes that do not match and a pipe arch area out of range.
	/// </summary>
	public class CatalogConduitValidation : ElementValidationBase, ICatalogConduitValidation
	{
		public CatalogConduitValidation(int scenarioId, IList userNotifications, IModelingElementManager manager)
			: base(scenarioId, userNotifications, manager)
		{
		}

		public void CreatePipeArchSizeMismatchUserNotification(NotificationLevel level, int catalogConduitId, string conduitLabel, string sizeOneLabel, string sizeTwoLabel, bool isValidating)
		{
			CreateUserNotification(level, catalogConduitId, MessageKeys.STMPipeArchSizesNotMatch.ToString(), String.Empty,
				new object[] { conduitLabel, sizeOneLabel, sizeTwoLabel }, isValidating);
		}

		/// <summary>
		/// The two areas are given in square feet; the formatter names how they are shown.
		/// </summary>
		public void CreatePipeArchAreaMustBeInRangeUserNotification(NotificationLevel level, int catalogConduitId, string conduitLabel, double minArea, double maxArea, string formatterName, bool isValidating)
		{
			Unit[] units = new Unit[] { Unit.None, Unit.None, Unit.SquareFeet, Unit.SquareFeet };
			string[] formatterNames = new string[] { string.Empty, string.Empty, formatterName, formatterName };
			CreateUserNotification(level, catalogConduitId, MessageKeys.STMPipeArchAreaMustBeInRange.ToString(), String.Empty,
				new object[] { conduitLabel, TextManager.Current["fullarea"], minArea, maxArea }, isValidating, units, formatterNames);
		}
	}
}
