using System.Xml;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;

using Bentley.Ustn;
using Bentley.IModelToolkit.Api;


namespace Bentley.IModelToolkit.DgnUtilities
{
    internal class IModelRead
    {
		/// <summary>
		/// Shared static writer, starts as null.
		/// </summary>
		internal static XmlTextWriter mXmlTextWriter = null;

    }//class IModelRead

}//namespace Bentley.IModelToolkit.DgnUtilities
