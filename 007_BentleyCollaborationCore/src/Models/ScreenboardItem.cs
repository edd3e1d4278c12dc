/*
 * Defines the bentley:Screenboard XML element, which has a type attribute and a data child tag,
 * along with a ScreenboardItem wrapper whose Type and Data properties read and write that element
 * directly. The public wrapper constructor starts with an empty element, while the internal
 * constructor adopts an element that already exists.
 */
using System;
using Matrix.Xml;

namespace Bentley.Collaboration.Core.Models {
	public class ScreenboardItem {
		private Screenboard m_screenBoard;

		public ScreenboardItem() {
			m_screenBoard = new Screenboard();
		}

		internal ScreenboardItem(Screenboard screenBoard) {
			m_screenBoard = screenBoard;
		}

		public ScreenboardItemType Type {
			get {
				return m_screenBoard.Type;
			}
			set {
				m_screenBoard.Type = value;
			}
		}

		public string Data {
			get {
				return m_screenBoard.Data;
			}
			set {
				m_screenBoard.Data = value;
			}
		}
	}

	public class Screenboard : XmppXElement {

		/// <summary>	
		/// Initializes a new instance of the Screenboard class.	
		/// </summary>	
		public Screenboard()
			: base("bentley:Screenboard", "Screenboard") {
		}

		public Screenboard(ScreenboardItemType type)
			: base("bentley:Screenboard", "Screenboard") {
			Type = type;
		}

		public ScreenboardItemType Type {
			get {
				return GetAttributeEnum<ScreenboardItemType>("type");
			}
			set {
				// The value is stored as the enum name in lower case and parsed back by
				// GetAttributeEnum.
				SetAttribute("type", value.ToString().ToLower());
			}
		}

		public string Data {
			get {
				return GetTag("data");
			}
			set {
				SetTag("data", value);
			}
		}
	}
}
