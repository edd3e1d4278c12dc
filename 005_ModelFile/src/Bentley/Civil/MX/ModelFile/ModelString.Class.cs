/*
 * Builds the lightweight EC schema "Bentley_Civil_MXExport" with one class, MXExport, of four
 * properties over a ModelStringData instance. Both string properties share one accessor pair and
 * both flags another, so each accessor picks its field by the property data string, and the flags
 * appear as 0 or 1 integers.
 */
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Civil.MX.ModelFile
{
	/// <summary>
	/// The export settings class: model and string names, adding to the current model file and metric
	/// units, as lightweight properties over a ModelStringData.
	/// </summary>
	public partial class ModelString
	{
		private ModelString()
		{
			m_schema = new ECSchema("Bentley_Civil_MXExport", 1, 0, "mxx");
			m_modelStringClass = new LightweightClass("MXExport");
			// The third argument of each LightweightProperty is the property data that the
			// accessors compare, so it must match the names they test.
			LightweightType stringType = new LightweightStringType(GetString, SetString);
			LightweightType intType = new LightweightInt32Type(GetInt32, SetInt32);
			m_modelStringClass.Add(new LightweightProperty("ModelName", stringType, "ModelName"));
			m_modelStringClass.Add(new LightweightProperty("StringName", stringType, "StringName"));
			m_modelStringClass.Add(new LightweightProperty("AddToCurrentModelFile", intType, "AddToCurrentModelFile"));
			m_modelStringClass.Add(new LightweightProperty("MetricProjectSettings", intType, "MetricProjectSettings"));
			m_schema.AddClass(m_modelStringClass);
		}

		private static string GetString(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			ModelStringData data = (ModelStringData)instanceData;
			// Any property data other than "ModelName" reads StringName.
			return (string)propertyData == "ModelName" ? data.ModelName : data.StringName;
		}

		private static void SetString(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
		{
			ModelStringData data = (ModelStringData)instanceData;
			if ((string)propertyData == "ModelName")
				data.ModelName = value;
			else
				data.StringName = value;
		}

		private static int GetInt32(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			ModelStringData data = (ModelStringData)instanceData;
			// True reads as 1 and false as 0; a property other than AddToCurrentModelFile reads
			// MetricProjectSettings.
			return ((string)propertyData == "AddToCurrentModelFile" ? data.AddToCurrentModelFile : data.MetricProjectSettings) ? 1 : 0;
		}

		private static void SetInt32(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
		{
			ModelStringData data = (ModelStringData)instanceData;
			// Any nonzero value stores true: writing 2 reads back as 1.
			if ((string)propertyData == "AddToCurrentModelFile")
				data.AddToCurrentModelFile = value != 0;
			else
				data.MetricProjectSettings = value != 0;
		}
	}
}
