namespace Syrofen.Support.Support
{
	/// <summary>
	/// A key and value pair for choice lists; its text (ToString, as a list shows it) is the key's
	/// or the value's, as the string type says, the key's by default.
	/// </summary>
	public class DictionaryEntryEx
	{
		private object m_key;
		private object m_value;
		private DictionaryEntryExStringType m_stringType;

		public DictionaryEntryEx(object key, object value)
			: this(key, value, DictionaryEntryExStringType.Key)
		{
		}

		public DictionaryEntryEx(object key, object value, DictionaryEntryExStringType stringType)
		{
			m_key = key;
			m_value = value;
			m_stringType = stringType;
		}

		public virtual object Key
		{
			get { return m_key; }
		}

		public object Value
		{
			get { return m_value; }
		}

		public override string ToString()
		{
			object text = m_stringType == DictionaryEntryExStringType.Value ? m_value : m_key;
			return text == null ? string.Empty : text.ToString();
		}
	}
}
