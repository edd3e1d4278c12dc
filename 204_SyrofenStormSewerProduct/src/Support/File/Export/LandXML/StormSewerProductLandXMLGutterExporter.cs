/*
 * Reports each gutter in the data set as an Error notification saying that LandXML does not
 * support gutters. Export is overridden without calling the base export, so it only walks the
 * gutter IDs and adds one notification per ID.
 */
using System.Collections.Generic;

using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	/// <summary>
	/// Reports every gutter as not supported by the LandXML export.
	/// </summary>
	public class StormSewerProductLandXMLGutterExporter : StormSewerProductLandXMLLinkExporter
	{
		private const int USER_DEFINED = 0, CATALOG = 1;

        #region Construction	
		
        public StormSewerProductLandXMLGutterExporter(IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
			bool hasResults,
            StormSewerProductNodeLoaders nodeLoader,
			StormSewerProductLandXMLLinkDataLoader linkDataLoader,
            PipeNetworkManager manager, string calcEngine)
			: base(DomainElementType.GutterLinkElementManager, dataSet, listUserNotification, hasResults, nodeLoader, linkDataLoader, manager, calcEngine) { }		

		#endregion

		#region ILandXmlExportable Members
		
        public override void Export()
        {
            // The IDs come from the gutter element manager only, so a model with no gutters adds
            // no notifications.
            HmIDCollection ids = DomainDataSet.DomainElementManager((int)this.DomainElementType).ElementIDs();

            int numOfIDs = ids.Count;

            for (int itemIndex = 0; itemIndex < numOfIDs; itemIndex++)
            {
                // Each notification carries the gutter's own ID, which ties the message to that
                // element.
                StandardUserNotification NotImportedNotification = new StandardUserNotification(
                    (int)DomainElementType,
                    NotificationLevel.Error,
                    "GuttersNotSupportedByLandXml",
                    "LandXmlExportInfo",
                    ids[itemIndex],
                    "LandXML");

                UserNotifications.Add(NotImportedNotification);
            }
        }

		#endregion

        #region Methods
        protected override void LoadData()
        {
            base.LoadData();
        }
        #endregion
    }
}
