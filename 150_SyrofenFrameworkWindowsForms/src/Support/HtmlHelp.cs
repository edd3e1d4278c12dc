/*
 * Opens topics, or the contents, index or search page, of a compiled HTML Help (.chm) file through
 * the HtmlHelp entry point of hhctrl.ocx. The HelpProvider overload finds a keyword by walking
 * from a form's active control up through its parents. It hands a numeric keyword to the topic-id
 * overload and any other keyword to the keyword overload. Both open the file's TriPane or
 * TopicOnly window and fall back to the TopicMissing topic when the call returns 0. Other window
 * types go to the overload without a topic. Each call first checks the file name and that the file
 * exists, and failures show a warning unless FailedMessageEnabled is false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public class HtmlHelp
	{
		#region Enumerated Types		

		public enum ReservedTopicIdentifiers : int
		{
			AddToSelectionSet = 89998, // add to selection set
			CreateSelectionSet = 35124, // create a selection set

			SetFieldOptions = 89999,// set field options
			AddToGraph = 9106, // add to a graph control
			TopicMissing = 99999// topic missing			
		}

		public enum HelpWindowType
		{
			TriPane = 0, //	The default - Tri-pane window with a logo
			TopicOnly = 1,
			TOC = 2, //	Display the Table of Contents tab
			Index = 3, //	Display the Index tab
			Search = 4, //	Display the Search tab
			Close = 5, //	Close all open Help windows.
			Detail = 6,
			Dialog = 7,
			Navigation = 8,
			Overview = 9,
			Inline = 10,
			Reference = 11,
			// Windows the logical-control editors (217) ask for: a help topic, an outside viewer and a pop-up;
			// ShowHelp has no case of its own for them.
			Help = 268,
			External = 269,
			PopupWindow = 270,
			// The help manager's window the totalizing flow meter panel (217) asks for.
			HelpManager = 271,
			// The window the irregular channel editor control (202) asks for.
			ElementEditorUserControl = 272,
			// The single help window of the flex tables that the demand alternative editor (217) asks for.
			FlexGridSingleWindow = 217001,
		}

		#endregion //Enumerated Types

		#region Constants

		// Various HtmlHelp commands
		private const int HH_DISPLAY_TOPIC = 0x0000;
		private const int HH_DISPLAY_TOC = 0x0001;
		private const int HH_DISPLAY_INDEX = 0x0002;
		private const int HH_SET_WIN_TYPE = 0x0004;
		private const int HH_GET_WIN_TYPE = 0x0005;					
		private const int HH_GET_WIN_HANDLE = 0x0006;
		private const int HH_DISPLAY_SEARCH = 0x0003;
		private const int HH_DISPLAY_TEXT_POPUP = 0x000E;
		private const int HH_HELP_CONTEXT = 0x000F;
		private const int HH_TP_HELP_CONTEXTMENU = 0x0010;
		private const int HH_TP_HELP_WM_HELP = 0x0011;
		private const int HH_CLOSE_ALL = 0x0012;

		#endregion //Constants

		#region Native Methods

		/// <summary>
		/// Passed by reference to the search command. cbStruct must hold the marshalled size, which
		/// ShowHelp sets after filling the other fields.
		/// </summary>
		struct HH_FTS_QUERY
		{
			public int cbStruct;
			public int fUniCodeStrings;
			public string pszSearchQuery;
			public int iProximity;
			public int fStemmedSearch;
			public int fTitleOnly;
			public int fExecute;
			public string pszWindow;
		}

		// Declare the native methods of accessing the dll.
		[DllImport("hhctrl.ocx", EntryPoint="HtmlHelp")]
		private static extern int HtmlHelpTopic(int hWnd, string lpHelpFile, int wCommand, string dwData);

		/// <summary>
		/// The overloads bind the one native HtmlHelp entry point and differ only in how dwData is
		/// marshalled: a string for keyword topics, an int for context ids and for commands that
		/// take 0, and the query struct for search.
		/// </summary>
		[DllImport("hhctrl.ocx", EntryPoint="HtmlHelp")]
		private static extern int HtmlHelpTopic(int hWnd, string lpHelpFile, int wCommand, int dwData);

		[DllImport("hhctrl.ocx", EntryPoint="HtmlHelp")]
		private static extern int HtmlHelpSearch(int hWnd, string lpHelpFile, int wCommand, ref HH_FTS_QUERY dwData);

		#endregion //Native Methods

		#region Fields

		private string m_name = string.Empty;
		private bool m_failedMessageEnabled = true;

		#endregion //Fields

		#region Constructors

		public HtmlHelp(string aHelpFileName)
		{
			m_name = aHelpFileName;
		}

		public HtmlHelp(string aHelpFileName, Control acontrol, HelpProvider ahelpProvider)
		{
			m_name = aHelpFileName;
			ResetShowHelp(acontrol, ahelpProvider);
		}

		#endregion //Constructors

		#region Properties

		//Gets the current help file name.

		public string HelpFileName
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		//Gets or sets a value indicating whether a message is shown when help cannot be displayed.
		public bool FailedMessageEnabled
		{
			get
			{
				return m_failedMessageEnabled;
			}
			set
			{
				m_failedMessageEnabled = value;
			}
		}

		#endregion //Properties

		#region Methods

		public void ShowHelp(Control ahostControl, HelpWindowType awindowType, HelpProvider ahelpProvider, HelpEventArgs hlpevent)
		{
			// Marked handled first so the request does not go on to default help processing after
			// this class shows help.
			hlpevent.Handled = true;
			ShowHelp(ahostControl, awindowType, ahelpProvider);
		}

		public void ShowHelp(Control ahostControl, HelpWindowType awindowType, HelpProvider ahelpProvider)
		{
			string helpkeyword = string.Empty;
			Control ctrl = null;
			int topicId = 0;

			// Window types without a topic skip the keyword lookup.
			if ((awindowType != HelpWindowType.TopicOnly) && (awindowType != HelpWindowType.TriPane))
			{
				ShowHelp(ahostControl, awindowType);
				return;
			}

			try
			{
				if (ahostControl is Form)
				{
					ctrl = ((Form)ahostControl).ActiveControl;
					if (ctrl == null)
					{
						ctrl = ahostControl;
					}
				}
				else
				{
					ctrl = ahostControl;
				}
				// Climbs the Parent chain, starting from the active control or the host itself if
				// none is active. It stops at the first non-blank keyword or after the top
				// control; a control with no keyword moves the search up one level.
				do
				{
					helpkeyword = ahelpProvider.GetHelpKeyword(ctrl);
					ctrl = ctrl.Parent;
				} while (ctrl != null && StringLibrary.IsBlank(helpkeyword));

				// A keyword such as "1234" becomes context id 1234 and is opened with
				// HH_HELP_CONTEXT instead of as a topic name.
				if (StringLibrary.IsWholeNumber(helpkeyword))
				{
					topicId = Int32.Parse(helpkeyword, CultureInfo.InvariantCulture);
				}
			}
			catch
			{}

			// Any exception in the lookup is swallowed. topicId then stays 0, and help goes to the
			// keyword overload with whatever keyword was read, possibly empty.
			if (topicId != 0)
			{
				ShowHelp(ahostControl, awindowType, topicId);
				return;
			}

			ShowHelp(ahostControl, awindowType, helpkeyword);
		}

		/// <summary>
		/// Method to show help.
		/// </summary>
		/// <param name="ahostControl">Control requesting help.</param>
		/// <param name="awindowType">Window Type requested.</param>
		/// <param name="ahelpKeyword">HelpKeyword</param>
		public void ShowHelp(Control ahostControl, HelpWindowType awindowType, string ahelpKeyword)
		{
			int flag = 1;
			if (!CheckFileName())
				return;

			// Numeric keywords are rerouted here too, so a caller passing "1234" directly reaches
			// the context-id overload.
			if (StringLibrary.IsWholeNumber(ahelpKeyword))
			{
				int topicId = Int32.Parse(ahelpKeyword, CultureInfo.InvariantCulture);
				ShowHelp(ahostControl, awindowType, topicId);
				return;
			}

			switch (awindowType)
			{
				case HelpWindowType.TriPane:
					// Appending ">TriPane" or ">TopicOnly" to the file name selects a window type
					// defined inside the .chm, in HTML Help's file>window form. The keyword goes
					// with HH_DISPLAY_TOPIC as the topic path.
					flag = HtmlHelpTopic(GetWindowHandle(ahostControl), m_name + ">TriPane", HH_DISPLAY_TOPIC, ahelpKeyword);
					break;

				case HelpWindowType.TopicOnly:
					flag = HtmlHelpTopic(GetWindowHandle(ahostControl), m_name + ">TopicOnly", HH_DISPLAY_TOPIC, ahelpKeyword);
					break;

				// Other window types leave flag at 1, so neither the missing-topic fallback nor
				// the message follows.
				default:
					ShowHelp(ahostControl, awindowType);
					break;
			}

			// HtmlHelp returns 0 when it opens no window. The TopicMissing topic is then tried,
			// and the warning naming the keyword is shown only if that also returns 0.
			if (flag == 0)
			{
				flag = ShowTopicMissing();
			}
			if (flag == 0)
			{
				ShowErrorMessage(TextManager.Current["failedHelp_CannotDisplayHelp"] + Environment.NewLine + Environment.NewLine +
									TextManager.Current["hfwff.TopicNotFound", ahelpKeyword]);
			}
		}

		/// <summary>
		/// Method to show help.
		/// </summary>
		/// <param name="ahostControl">Control requesting help.</param>
		/// <param name="awindowType">Window Type requested.</param>
		/// <param name="atopicId">HelpKeyword</param>
		public void ShowHelp(Control ahostControl, HelpWindowType awindowType, int atopicId)
		{
			int flag = 1;
			if (!CheckFileName())
				return;

			switch (awindowType)
			{
				case HelpWindowType.TriPane:
					// Works like the keyword overload, but the id is sent with HH_HELP_CONTEXT,
					// which looks it up in the file's context-id map.
					flag = HtmlHelpTopic(GetWindowHandle(ahostControl), m_name + ">TriPane", HH_HELP_CONTEXT, atopicId);
					break;

				case HelpWindowType.TopicOnly:
					flag = HtmlHelpTopic(GetWindowHandle(ahostControl), m_name + ">TopicOnly", HH_HELP_CONTEXT, atopicId);
					break;

				default:
					ShowHelp(ahostControl, awindowType);
					break;
			}

			if (flag == 0)
			{
				flag = ShowTopicMissing();
			}
			if (flag == 0)
			{
				ShowErrorMessage(TextManager.Current["failedHelp_CannotDisplayHelp"] + Environment.NewLine + Environment.NewLine +
									TextManager.Current["hfwff.TopicNotFound", atopicId.ToString(CultureInfo.InvariantCulture)]);
			}
		}

		/// <summary>
		/// Method to show help.
		/// </summary>
		/// <param name="ahostControl">Control requesting help.</param>
		/// <param name="awindowType">Window Type requested.</param>
		public void ShowHelp(Control ahostControl, HelpWindowType awindowType)
		{
			HH_FTS_QUERY hh_fts_query = new HH_FTS_QUERY();

			int flag = 1;
			int htmlHelpHandle = GetWindowHandle(ahostControl);

			if (!CheckFileName())
				return;

			// Types without a case here, including TriPane, TopicOnly and the high-numbered ones,
			// leave flag at 1 and show nothing.
			switch (awindowType)
			{
				case HelpWindowType.TOC:
					flag = HtmlHelpTopic(htmlHelpHandle, m_name, HH_DISPLAY_TOC, 0);
					break;
				case HelpWindowType.Index:
					flag = HtmlHelpTopic(htmlHelpHandle, m_name, HH_DISPLAY_INDEX, 0);
					break;
				case HelpWindowType.Search:
					hh_fts_query.fUniCodeStrings = 0;
					hh_fts_query.pszSearchQuery = string.Empty;
					hh_fts_query.iProximity = 0;
					hh_fts_query.fStemmedSearch = 0;
					hh_fts_query.fTitleOnly = 0;
					hh_fts_query.fExecute = 0;
					hh_fts_query.pszWindow = string.Empty;
					// The size is taken last, from the filled struct, because the API reads
					// cbStruct as the size of the structure it receives.
					hh_fts_query.cbStruct = Marshal.SizeOf(hh_fts_query);
					flag = HtmlHelpSearch(htmlHelpHandle, m_name, HH_DISPLAY_SEARCH, ref hh_fts_query);
					break;
				case HelpWindowType.Close:
					// Closing returns at once, so a 0 result from HH_CLOSE_ALL never produces a
					// message.
					HtmlHelpTopic(htmlHelpHandle, m_name, HH_CLOSE_ALL, 0);
					return;
			}

			if (flag == 0)
			{
				ShowErrorMessage(TextManager.Current["failedHelp_CannotDisplayHelp"]);
			}
		}

		#endregion //Methods

		#region Private Methods

		private int ShowTopicMissing()
		{
			// Opens context id 99999, the value of ReservedTopicIdentifiers.TopicMissing, in the
			// TriPane window with no owner handle.
			return HtmlHelpTopic(0, m_name + ">TriPane", HH_HELP_CONTEXT, 99999);
		}

		/// <summary>
		/// Depth first, turns off the provider's own help display for every descendant, but not for
		/// the control itself.
		/// </summary>
		private void ResetShowHelp(Control acontrol, HelpProvider ahelpProvider)
		{
			foreach (Control ctrl in acontrol.Controls)
			{
				ahelpProvider.SetShowHelp(ctrl, false);
				ResetShowHelp(ctrl, ahelpProvider);
			}
		}


		/// <summary>
		/// Checks the name as a .chm path first, then that the file exists. Each failure shows its
		/// own message and makes the caller return without calling HtmlHelp.
		/// </summary>
		private bool CheckFileName()
		{
			if (!FileLibrary.IsValidPathAndFileName(m_name, "chm"))
			{
				ShowErrorMessage(TextManager.Current["failedHelp_InvalidChmSpecified"]);
				return false;
			}

			if (!File.Exists(m_name))
			{
				ShowErrorMessage(TextManager.Current["failedHelp_ChmFileNotFound"] + Environment.NewLine + Environment.NewLine + m_name);
				return false;
			}

			return true;
		}

		private void ShowErrorMessage(string amessage)
		{
			if (m_failedMessageEnabled)
			{
				MessageBox.Show(amessage, TextManager.Current["helpSystem"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private int GetWindowHandle(Control ahostControl)
		{
			int handleWindow = 0;

			// A handle of 0 passes no owner, so HtmlHelp opens its window without a parent.
			if (ahostControl == null || ahostControl.Handle == IntPtr.Zero)
			{
				return handleWindow;
			}

			IntPtr htmlHelpHandle = ahostControl.Handle;

			// For application forms, the application's owner window becomes the help owner when it
			// is a Form.
			if (ahostControl is SyrofenParentFormUIModelBase)
			{
				SyrofenParentFormUIModelBase baseform = (SyrofenParentFormUIModelBase)ahostControl;
				if (baseform.ApplicationModel.UserInterface.OwnerWindow is Form)
				{
					htmlHelpHandle = ((Form)baseform.ApplicationModel.UserInterface.OwnerWindow).Handle;
				}
			}

			// A disabled window is not used as the owner; 0 is returned instead.
			if (FormLibrary.IsWindowEnabled(htmlHelpHandle))
			{
				handleWindow = ((IntPtr) htmlHelpHandle).ToInt32();
			}

			return handleWindow;
		}

		#endregion //Private Methods
	}
}
