using Syrofen.Domain.DaoInterop;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.Support;
namespace Syrofen.Domain.DataObjects
{
	#region Class - NumericFormatterDataBroker
	/// <summary>
	/// Broker over the cached NumericFormatter table; unlike engine types, IDs are assigned by the
	/// table rather than derived from the name, so renaming keeps the ID.
	/// </summary>
	public class NumericFormatterDataBroker : ElementTypeDataBrokerBase, INumericFormatterDataBroker
	{
		#region Fields

		#endregion

		#region Functions - Public - Get/Set
		
		/// <summary>
		/// Add a new NumericFormatterDataBroker.cs type.
		/// </summary>
		public int Add(string name)
		{
			// The row is filled in and then added, so NumericFormatterID holds the value the table
			// assigned at add time.
			MetaDataCache.NumericFormatterRow r = MetaDataCache.NumericFormatter.NewNumericFormatterRow();
			r.Name = name;
			r.IsStandardType = DataLibrary.IsStandardElementType();
			MetaDataCache.NumericFormatter.AddNumericFormatterRow(r);

			return r.NumericFormatterID;
		}

		#endregion

		#region Functions - Public - Id
		
		public HmIDCollection NumericFormatterIDs()
		{
			HmIDCollection	ids = new HmIDCollection(MetaDataCache.NumericFormatter.Count);
			for(int i = 0; i < MetaDataCache.NumericFormatter.Count; i++)
			{
				ids.Add(MetaDataCache.NumericFormatter[i].NumericFormatterID);
			}

			return ids;
		}

		/// <summary>
		/// Returns the NumericFormatterDataBroker.cs type id of the provided name parameter.
		/// </summary>
		public int GetId(string name)
		{
			// Find searches only the sort column, so the shared DefaultView is re-sorted by name
			// on every call.
			MetaDataCache.NumericFormatter.DefaultView.Sort = "Name";
			int i = MetaDataCache.NumericFormatter.DefaultView.Find(name);
			// An unknown name returns 0 rather than throwing, unlike the engine broker's GetId.
			if (i > -1)
				return (int)MetaDataCache.NumericFormatter.DefaultView[i]["NumericFormatterID"];
			else
				return 0;
		}

		#endregion

		#region Functions - Public - Get/Set
		/// <summary>
		/// Gets the label field from a dataView at the row and column index 
		/// of a NumericFormatterDataBroker.cs type.
		/// </summary>
		public string GetLabel(int id)
		{
			return NumericFormatterRowFor(id).Label;
		}

		/// <summary>
		/// Sets the Label field from a dataView at the row and column index 
		/// of a NumericFormatterDataBroker.cs type.
		/// </summary>
		public void SetLabel(int id, string label)
		{
			NumericFormatterRowFor(id).Label = label;
		}

		/// <summary>
		/// Gets the name field of a dataView at the row and column index 
		/// of a NumericFormatterDataBroker.cs type.
		/// </summary>
		public string GetName(int id)
		{
			return NumericFormatterRowFor(id).Name;
		}

		/// <summary>
		/// Sets the name field of a dataView at the row and column index 
		/// of a NumericFormatterDataBroker.cs type.
		/// </summary>
		public void SetName(int id, string name)
		{
			NumericFormatterRowFor(id).Name = name;
		}

		/// <summary>
		/// Gets the notes field from a dataView at the row and column index 
		/// of a NumericFormatterDataBroker.cs type.
		/// </summary>
		public string GetNotes(int id)
		{
			return NumericFormatterRowFor(id).Notes;
		}

		/// <summary>
		/// Sets the notes field of a dataView at the row and column index 
		/// of a NumericFormatterDataBroker.cs type.
		/// </summary>
		public void SetNotes(int id, string notes)
		{
			NumericFormatterRowFor(id).Notes = notes;
		}

		/// <summary>
		/// Whether or not the name parameter passed into this 
		/// method is a valid name for a NumericFormatterDataBroker.cs type.
		/// </summary>
		public bool IsValidName(string name)
		{
			return true;
		}
		#endregion

		#region Functions - Public - Common
		public void Delete(int id)
		{
			// Deletes the row only; nothing here removes references to the formatter held
			// elsewhere.
			NumericFormatterRowFor(id).Delete();
		}

		public bool IsStandardType(int id)
		{
			return NumericFormatterRowFor(id).IsStandardType;
		}
		#endregion
		#region Construction - Object - Copy - Clear

		public NumericFormatterDataBroker(IDataConnection dataConnection) : base(dataConnection) { }

		#endregion

		#region Functions - Protected


		#endregion

		#region Functions - Private
		private MetaDataCache.NumericFormatterRow NumericFormatterRowFor(int id)
		{
			return MetaDataCache.NumericFormatter.FindByNumericFormatterID(id);
		}

		#endregion
	}
	#endregion
}
