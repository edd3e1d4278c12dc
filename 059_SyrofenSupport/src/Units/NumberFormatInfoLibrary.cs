namespace Syrofen.Support.Units
{
	using System.Globalization;
	using System.Threading;

	/// <summary>
	/// The culture and number format that numbers and currency symbols are shown in: those of
	/// the current thread, read on each call so that they follow a change of culture.
	/// </summary>
	public class NumberFormatInfoLibrary
	{
		public static NumberFormatInfoLibrary Current
		{
			get { return m_current; }
		}

		public CultureInfo CurrentCultureInfo
		{
			get { return Thread.CurrentThread.CurrentCulture; }
		}

		public NumberFormatInfo CurrentNumberFormatInfo
		{
			get { return CurrentCultureInfo.NumberFormat; }
		}

		private static readonly NumberFormatInfoLibrary m_current = new NumberFormatInfoLibrary();
	}
}
