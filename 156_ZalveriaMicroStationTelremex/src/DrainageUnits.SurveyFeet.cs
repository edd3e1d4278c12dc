namespace Zalveria.MicroStation.Telremex
{
	// The other half of DrainageUnits: the survey-feet check that its constructor runs.
	public unsafe partial class DrainageUnits
	{
		/// <summary>
		/// Sets the survey-feet flag when the drainage library's preferences say that imperial
		/// lengths are US survey feet; without readable preferences the flag stays false.
		/// </summary>
		private void CheckForSurveyFeet()
		{
			DRAINAGE_PREFERENCES preferences;
			if (Module1.gdPreferences_read(&preferences) == 0 && preferences.surveyFeet != 0)
			{
				m_isSurveyFeet = true;
			}
		}
	}
}
