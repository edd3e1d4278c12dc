namespace Bentley
{
	internal partial struct valstr
	{
		/// <summary>
		/// Orders two native strings by their characters (ordinal).
		/// </summary>
		public int CompareTo(object obj)
		{
			return obj is valstr other ? string.CompareOrdinal(GetString(), other.GetString()) : 1;
		}
	}
}
