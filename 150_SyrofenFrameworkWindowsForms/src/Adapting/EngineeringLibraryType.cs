namespace Syrofen.Framework.Windows.Forms.Adapting
{
	/// <summary>
	/// One kind of engineering library shown as a root of the explorer tree: its position among the
	/// roots and its standard type name.
	/// </summary>
	public class EngineeringLibraryType
	{
		private readonly int m_id;
		private readonly string m_standardEngineeringLibraryType;

		public EngineeringLibraryType(int aid, string astandardEngineeringLibraryType)
		{
			m_id = aid;
			m_standardEngineeringLibraryType = astandardEngineeringLibraryType;
		}

		public int ID
		{
			get { return m_id; }
		}

		public string StandardEngineeringLibraryType
		{
			get { return m_standardEngineeringLibraryType; }
		}
	}
}
