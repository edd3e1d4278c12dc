/*
 * Defines a custom XML element in the bentley:FileTransferExtension namespace that carries a type
 * attribute and a sid child tag, along with a public wrapper whose properties read and write that
 * element directly.
 */
using Matrix.Xml;
using System;

namespace Bentley.Collaboration.Core.Models {
	public class FileTransferExtensionItem {
		private FileTransferExtension m_fileTransferExtension;

		internal FileTransferExtensionItem(FileTransferExtension fileTransferExtension) {
			m_fileTransferExtension = fileTransferExtension;
		}

		public FileTransferExtensionItemType Type {
			get {
				return m_fileTransferExtension.Type;
			}
			set {
				m_fileTransferExtension.Type = value;
			}
		}

		public string Sid {
			get {
				return m_fileTransferExtension.Sid;
			}
			set {
				m_fileTransferExtension.Sid = value;
			}
		}
	}

	public class FileTransferExtension : XmppXElement {

		/// <summary>
		/// Initializes a new instance of the FileTransferExtension class.
		/// </summary>
		public FileTransferExtension()
			: base("bentley:FileTransferExtension", "FileTransferExtension") {
		}

		public FileTransferExtension(FileTransferExtensionItemType type)
			: base("bentley:FileTransferExtension", "FileTransferExtension") {
			Type = type;
		}

		public FileTransferExtensionItemType Type {
			get {
				return GetAttributeEnum<FileTransferExtensionItemType>("type");
			}
			// The enum value's name is stored in lower case, and GetAttributeEnum turns the text
			// back into the enum when it is read.
			set {
				SetAttribute("type", value.ToString().ToLower());
			}
		}

		/// <summary>
		/// The sid travels as the text of a child element rather than as an attribute.
		/// </summary>
		public string Sid {
			get {
				return GetTag("sid");
			}
			set {
				SetTag("sid", value);
			}
		}
	}
}
