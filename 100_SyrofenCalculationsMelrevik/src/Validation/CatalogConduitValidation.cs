/*
 * Raises catalog conduit pipe-arch notifications through the base class: one when two sizes do not
 * match, and one when the full area falls outside an allowed range.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Melrevik.Validation {
    public class CatalogConduitValidation : ElementValidationBase {

        #region Constructors
        public CatalogConduitValidation( int scenarioId, ISupportElementManager catalogConduitElementManager, System.Collections.IList userNotificationList  )
            :
            base( scenarioId, catalogConduitElementManager, userNotificationList ) {
        }
        #endregion

        #region Methods.
        /// <summary>
        /// The conduit label and both size labels fill the message in that order, with no unit
        /// formatting.
        /// </summary>
        public void CreatePipeArchSizeMismatchUserNotification( NotificationLevel level, int catalogConduitId, string conduitLabel, string sizeOneLabel, string sizeTwoLabel, bool isValidating ) {
            CreateUserNotification( level, catalogConduitId, MessageKeys.STMPipeArchSizesNotMatch.ToString(), String.Empty, new object[] { conduitLabel, sizeOneLabel, sizeTwoLabel }, isValidating );
        }

        public void CreatePipeArchAreaMustBeInRangeUserNotification( NotificationLevel level, int catalogConduitId, string conduitLabel, double minArea, double maxArea, string formatterName, bool isValidating ) {
            // Units line up with the four message arguments: the label and the full-area text have
            // none, and the minimum and maximum areas are in square feet; both formatter names are
            // the one passed in.
            Unit[] units = new Unit[] { Unit.None, Unit.None, Unit.SquareFeet, Unit.SquareFeet }; // conduitLabel, "Full Area", minArea, maxArea
            string[] formatterNames = new string[] { formatterName, formatterName };
            CreateUserNotification( level, catalogConduitId, MessageKeys.STMPipeArchAreaMustBeInRange.ToString(), String.Empty, new object[] { conduitLabel, TextManager.Current["fullarea", new string[0]], minArea, maxArea }, isValidating, units, formatterNames );
        }
        #endregion
    }
}
