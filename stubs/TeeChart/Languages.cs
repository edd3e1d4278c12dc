// Stand-in for Steema TeeChart (outside chart library): the switches to the library's own
// translations of its user-interface texts. The stand-in ships no translations: Activate records
// the language chosen, and the editor and dialogs keep their English texts.
namespace Steema.TeeChart.Languages
{
	public static class Language
	{
		/// <summary>The language last activated; null for the built-in English.</summary>
		public static string Current { get; internal set; }
	}

	public static class Arabic
	{
		public static void Activate()
		{
			Language.Current = "Arabic";
		}
	}

	public static class Brazilian
	{
		public static void Activate()
		{
			Language.Current = "Brazilian";
		}
	}

	public static class ChineseSimp
	{
		public static void Activate()
		{
			Language.Current = "ChineseSimp";
		}
	}

	public static class ChineseTrad
	{
		public static void Activate()
		{
			Language.Current = "ChineseTrad";
		}
	}

	public static class Danish
	{
		public static void Activate()
		{
			Language.Current = "Danish";
		}
	}

	public static class Dutch
	{
		public static void Activate()
		{
			Language.Current = "Dutch";
		}
	}

	public static class Finnish
	{
		public static void Activate()
		{
			Language.Current = "Finnish";
		}
	}

	public static class French
	{
		public static void Activate()
		{
			Language.Current = "French";
		}
	}

	public static class German
	{
		public static void Activate()
		{
			Language.Current = "German";
		}
	}

	public static class Hebrew
	{
		public static void Activate()
		{
			Language.Current = "Hebrew";
		}
	}

	public static class Hungarian
	{
		public static void Activate()
		{
			Language.Current = "Hungarian";
		}
	}

	public static class Indonesian
	{
		public static void Activate()
		{
			Language.Current = "Indonesian";
		}
	}

	public static class Italian
	{
		public static void Activate()
		{
			Language.Current = "Italian";
		}
	}

	public static class Japanese
	{
		public static void Activate()
		{
			Language.Current = "Japanese";
		}
	}

	public static class Korean
	{
		public static void Activate()
		{
			Language.Current = "Korean";
		}
	}

	public static class Norwegian
	{
		public static void Activate()
		{
			Language.Current = "Norwegian";
		}
	}

	public static class Polish
	{
		public static void Activate()
		{
			Language.Current = "Polish";
		}
	}

	public static class Portuguese
	{
		public static void Activate()
		{
			Language.Current = "Portuguese";
		}
	}

	public static class Russian
	{
		public static void Activate()
		{
			Language.Current = "Russian";
		}
	}

	public static class Slovak
	{
		public static void Activate()
		{
			Language.Current = "Slovak";
		}
	}

	public static class Slovene
	{
		public static void Activate()
		{
			Language.Current = "Slovene";
		}
	}

	public static class Spanish
	{
		public static void Activate()
		{
			Language.Current = "Spanish";
		}
	}

	public static class Swedish
	{
		public static void Activate()
		{
			Language.Current = "Swedish";
		}
	}

	public static class Turkish
	{
		public static void Activate()
		{
			Language.Current = "Turkish";
		}
	}

	public static class Ukrainian
	{
		public static void Activate()
		{
			Language.Current = "Ukrainian";
		}
	}
}
