using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Checks that the load builder's methods make on their input layers before an engine runs.
	/// </summary>
	public static class ValidationLibrary
	{
		/// <summary>
		/// True when every feature's value in the ID field is the ID of a model element of one of
		/// the given types; otherwise the first unknown ID is reported and false is returned.
		/// </summary>
		public static bool VerifyFeatureClassIDs(IDomainDataSet domainDataSet, IDataLayer dataLayer, string idField,
			HmIDCollection domainElementTypeIDs, IProgressIndicator progressIndicator, IMessageHandler messageHandler)
		{
			if (dataLayer == null || !dataLayer.FieldExists(idField))
			{
				messageHandler.ShowWarning(TextManager.Current["hlc.error.FieldNotFound", idField]);
				return false;
			}
			dataLayer.Reset();
			while (dataLayer.MoveNext())
			{
				int id = dataLayer.GetInt32Value(idField);
				bool found = false;
				foreach (int typeID in domainElementTypeIDs)
					if (domainDataSet.DomainElementManager(typeID).Exists(id)) { found = true; break; }
				if (!found)
				{
					messageHandler.ShowWarning(TextManager.Current["hlc.error.FeatureIDNotInModel", dataLayer.Name, idField, id]);
					return false;
				}
			}
			dataLayer.Reset();
			return true;
		}

		/// <summary>
		/// True when all given layers name the same spatial reference; layers without one are
		/// skipped when allowUnknown is set.
		/// </summary>
		public static bool VerifySpatialReferences(IDataLayer[] dataLayers, bool allowUnknown)
		{
			string reference = null;
			foreach (IDataLayer layer in dataLayers)
			{
				if (layer == null) continue;
				string name = layer.SpatialReferenceName;
				if (string.IsNullOrEmpty(name))
				{
					if (allowUnknown) continue;
					return false;
				}
				if (reference == null) reference = name;
				else if (reference != name) return false;
			}
			return true;
		}
	}
}
