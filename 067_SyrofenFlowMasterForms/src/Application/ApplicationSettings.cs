using System.Windows.Forms;

using Syrofen.Support.Storage;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// The user's settings of the program: where the main window stands, whether the welcome
	/// dialog opens at start, and the worksheet category, type and view last chosen in the new
	/// worksheet dialog. Kept in one XML file in the user's settings folder; SetWindowSettings
	/// writes it.
	/// </summary>
	public class ApplicationSettings : IStorageElement
	{
		private string m_fileName;
		private IStorageWriteContext m_writeContext;

		public ApplicationSettings()
		{
			ShowWelcomeDialog = true;
		}

		/// <summary>
		/// The settings stored in the file, or the defaults where there is no file yet.
		/// </summary>
		public static ApplicationSettings Load(string fileName, IStorageWriteContext writeContext)
		{
			ApplicationSettings settings = (ApplicationSettings)new ApplicationSettingsFile(fileName).Instantiate();
			settings.m_fileName = fileName;
			settings.m_writeContext = writeContext;
			return settings;
		}

		public int Left { get; set; }

		public int Top { get; set; }

		public bool ShowWelcomeDialog { get; set; }

		public int WorksheetCategory { get; set; }

		public int WorksheetType { get; set; }

		public int WorksheetView { get; set; }

		/// <summary>
		/// Keeps the place of the given window (its place before it was maximized or minimized)
		/// and writes the settings to their file.
		/// </summary>
		public void SetWindowSettings(Form form)
		{
			System.Drawing.Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			Left = bounds.Left;
			Top = bounds.Top;
			if (m_fileName != null)
			{
				new ApplicationSettingsFile(m_fileName).Save(this, m_writeContext);
			}
		}

		#region IStorageElement

		public string Name
		{
			get { return "ApplicationSettings"; }
		}

		public int Id
		{
			get { return 1; }
		}

		public bool LazyRead
		{
			get { return false; }
		}

		public int Version
		{
			get { return 1; }
		}

		public void PostRead()
		{
		}

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			XmlStorageReadStream stream = (XmlStorageReadStream)astream;
			Left = stream.ReadIntAttribute("Left", 0);
			Top = stream.ReadIntAttribute("Top", 0);
			ShowWelcomeDialog = stream.ReadBooleanAttribute("ShowWelcomeDialog", true);
			WorksheetCategory = stream.ReadIntAttribute("WorksheetCategory", 0);
			WorksheetType = stream.ReadIntAttribute("WorksheetType", 0);
			WorksheetView = stream.ReadIntAttribute("WorksheetView", 0);
		}

		public void Write(IStorageWriteStream astream)
		{
			astream.WriteAttribute("Left", Left);
			astream.WriteAttribute("Top", Top);
			astream.WriteAttribute("ShowWelcomeDialog", ShowWelcomeDialog);
			astream.WriteAttribute("WorksheetCategory", WorksheetCategory);
			astream.WriteAttribute("WorksheetType", WorksheetType);
			astream.WriteAttribute("WorksheetView", WorksheetView);
		}

		#endregion

		/// <summary>
		/// The XML file that holds the settings.
		/// </summary>
		private class ApplicationSettingsFile : SimpleSettingsFile
		{
			public ApplicationSettingsFile(string fileName)
				: base("ApplicationSettings", fileName)
			{
			}

			protected override IStorageElement NewStorageElement(object[] aarrayArg)
			{
				return new ApplicationSettings();
			}
		}
	}
}
