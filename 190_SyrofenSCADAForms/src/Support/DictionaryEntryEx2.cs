using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Support
{
	/// <summary>
	/// Class that allows the enumeration of a dictionary entry along with its Valid flag.
	/// The Valid flag is set to false if the entry's underlying element has been deleted (or otherwise dropped)
	/// </summary>
	class DictionaryEntryEx2 : DictionaryEntryEx
	{
		public DictionaryEntryEx2(object key, object value, DictionaryEntryExStringType stringType, bool isValid) : base(key, value, stringType) 
		{ 
			IsValid = isValid;
		}


		/// <summary>
		/// False when the entry's underlying element has been deleted or otherwise dropped; it is
		/// set once in the constructor and cannot change afterwards.
		/// </summary>
		public bool IsValid
		{
			get;
			private set;
		}
	}
}
