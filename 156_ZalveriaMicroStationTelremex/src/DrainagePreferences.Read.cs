namespace Zalveria.MicroStation.Telremex
{
	// The reading half of DrainagePreferences
	// (DrainageProjectBase reads the preferences when a project is made and IsMetric right after).
	public unsafe partial class DrainagePreferences
	{
		/// <summary>
		/// Reads the drainage library's preferences (units, velocity method, minimum Tc, index
		/// frequency, version, folders). When the library holds none, the defaults stand: imperial
		/// units and no library file.
		/// </summary>
		public void InitializePreferencesToRead()
		{
			DRAINAGE_PREFERENCES preferences;
			if (Module1.gdPreferences_read(&preferences) == 0)
			{
				m_units = preferences.units;
				m_velocityMethod = preferences.velocityMethod;
				m_indexFrequency = preferences.indexFrequency;
				m_minTc = preferences.minimumTc;
				m_version = new string(preferences.version);
				m_workingDirectory = new string(preferences.workingDirectory);
				m_libraryFileName = new string(preferences.libraryFileName);
			}
			m_initialized = true;
		}
	}
}
