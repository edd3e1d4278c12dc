/*
 * RelationData carries an element id, a local key and a class name through internal get/set
 * properties, with no checks on the values; IModelECXRelationships declares no members.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.IModelToolkit.DgnUtilities
{
	public class RelationData
	{
		ulong	mElemId;
		uint	mLocalKey;
		string	mClassName;

		internal ulong MSElemenetId
		{
			get { return mElemId; }
			set { mElemId = value;}
		}

		internal uint LocalKey
		{
			get { return mLocalKey; }
			set { mLocalKey = value;}
		}

		internal string ClassName
		{
			get { return mClassName; }
			set { mClassName = value;}
		}
	}

	internal class IModelECXRelationships
    {

    }//class IModelECXRelationships
}//namespace Bentley.IModelToolkit.DgnUtilities
