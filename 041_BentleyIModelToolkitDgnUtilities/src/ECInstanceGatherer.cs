/*
 * A list of EC instances that declares no members of its own; everything comes from
 * List<IECInstance>.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.ECObjects.XML;

namespace Bentley.IModelToolkit.DgnUtilities
{
    [System.Reflection.DefaultMember("Item")]
	internal class ECInstanceGatherer : List<IECInstance>
    {
	}//ECInstanceGatherer

}//namespace Bentley.IModelToolkit.DgnUtilities
