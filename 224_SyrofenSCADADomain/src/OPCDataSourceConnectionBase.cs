using System;
using System.Configuration;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain
{
	public abstract class OPCDataSourceConnectionBase : DataSourceConnectionBase
	{
		public OPCDataSourceConnectionBase()
		{
			OPCUpdateRateInitialized = false;
			m_opcUpdateRate = 1000;
		}

		/// <summary>
		/// Updates the OPC read/write rate from the application settings if it is present.  Defaults to 1000
		/// </summary>
		protected int OPCUpdateRate
		{
			get
			{
				if (OPCUpdateRateInitialized) return m_opcUpdateRate;

				// The flag is set before the read so a failed parse or missing key still counts as
				// initialized, and the settings are read and logged at most once per instance.
				OPCUpdateRateInitialized = true;
				AppSettingsReader appSettingsReader = new AppSettingsReader();
				var key = "SCADA_OPCUpdateRate";
				if (ConfigurationManager.AppSettings.Get(key) != null) {
					// Get the AppSettingsReader to read the AppSettingsKey with the type of String
					// NOTE:  Unfortunately the GetValue method cannot have a default value passed to it
					//			  so we need to test to see which key is used and perform the necessary task.
					object uiConfigObj;

					uiConfigObj = appSettingsReader.GetValue(key, typeof(string));
					try {
						 // A value that cannot be converted leaves the default of 1000 in place;
						 // the exception is swallowed.
						 m_opcUpdateRate = Convert.ToInt32(uiConfigObj);
					}
					catch { }
				}

				// Log the value
				EventLogger.Instance.LogEvent(TextManager.Current["SCADAConfigFileValueRead", new string[] { key, m_opcUpdateRate.ToString() }], EventDetailsType.Information);

				return m_opcUpdateRate;
			}
		}
		
		// private data members
		private int m_opcUpdateRate;

		/// <summary>
		/// Kept apart from m_opcUpdateRate so the default set in the constructor can be told from a
		/// value already read.
		/// </summary>
		private bool OPCUpdateRateInitialized { get; set; }

	}
}
