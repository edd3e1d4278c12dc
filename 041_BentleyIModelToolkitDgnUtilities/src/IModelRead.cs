using System;
using System.Xml;
using Bentley.DgnECPlugin;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;




namespace Bentley.IModelToolkit.DgnUtilities
{
    internal class IModelRead
    {
		/// <summary>
		/// Shared static writer, starts as null.
		/// </summary>
		internal static XmlTextWriter mXmlTextWriter = null;

		/// <summary>
		/// Exports the EC data of the open i-model to the XML file. Without a connection (no i-model
		/// was opened) nothing is exported and the log says so; the elements of an open one are scanned
		/// by the host, which is not here (see Native/Module1.StandIn.cs).
		/// </summary>
		internal static void ExportDgnFileToXml(DgnRepositoryConnection connection, string outputFileName)
		{
			if (null == connection)
			{
				DgnUtilitiesLogger.Log.info(String.Format(DgnUtilitiesLogger.GetLocalizedString("NoIModelToExport"), outputFileName));
				return;
			}
			Module1.SaysNoHost("the elements are not scanned, and '" + outputFileName + "' is not written.");
		}

    }//class IModelRead

}//namespace Bentley.IModelToolkit.DgnUtilities
