namespace Syrofen.Support.Units
{
	using System;
	using Syrofen.Support.Support;

	/// <summary>
	/// A system of units (none, si, usCustomary, both). The instances live in the
	/// UnitConversionManager table; the name is both the text key and the serialized form.
	/// </summary>
	public class UnitSystem
	{
		public UnitSystem(string astringName)
		{
			m_name = astringName;
		}

		public static UnitSystem None
		{
			get { return UnitConversionManager.Current.UnitSystemAt(UnitConversionManager.UnitSystemIndex.None); }
		}

		public static UnitSystem Si
		{
			get { return UnitConversionManager.Current.UnitSystemAt(UnitConversionManager.UnitSystemIndex.Si); }
		}

		public static UnitSystem UsCustomary
		{
			get { return UnitConversionManager.Current.UnitSystemAt(UnitConversionManager.UnitSystemIndex.UsCustomary); }
		}

		/// <summary>
		/// The system whose name is the given text, compared without case; null for an unknown name.
		/// </summary>
		public static UnitSystem FromSerializedString(string astring)
		{
			foreach (UnitConversionManager.UnitSystemIndex index in Enum.GetValues(typeof(UnitConversionManager.UnitSystemIndex)))
			{
				UnitSystem unitsystem = UnitConversionManager.Current.UnitSystemAt(index);
				if (string.Equals(unitsystem.Name, astring, StringComparison.OrdinalIgnoreCase))
				{
					return unitsystem;
				}
			}
			return null;
		}

		public string ToSerializedString()
		{
			return Name;
		}

		public string Name
		{
			get { return m_name; }
		}

		public string LabelKey
		{
			get { return m_name; }
		}

		public string Label
		{
			get { return TextManager.Current[LabelKey]; }
		}

		public override string ToString()
		{
			return Label;
		}

		private string m_name;
	}
}
