/*
 * Defines the bentley:IceLinkFile XML element, which carries a type attribute and json, filename,
 * filesize and fileid child tags, along with an IceLinkFileItem wrapper whose properties read and
 * write one such element. The public wrapper constructor starts from an empty element, while the
 * internal constructor adopts an element that already exists.
 */
using Bentley.Collaboration.Core.Models;
using Matrix.Xml;

namespace Bentley.Collaboration.Core.Models {
	public class IceLinkFileItem {
		private IceLinkFile m_iceLinkFile;

		internal IceLinkFileItem(IceLinkFile iceLink) {
			m_iceLinkFile = iceLink;
		}

		public IceLinkFileItem() {
			m_iceLinkFile = new IceLinkFile();
		}

		public IceLinkFileItemType Type {
			get {
				return m_iceLinkFile.Type;
			}
			set {
				m_iceLinkFile.Type = value;
			}
		}

		public string Json {
			get {
				return m_iceLinkFile.Json;
			}
			set {
				m_iceLinkFile.Json = value;
			}
		}

		public string FileName {
			get {
				return m_iceLinkFile.FileName;
			}
			set {
				m_iceLinkFile.FileName = value;
			}
		}

		/// <summary>
		/// The file size is kept as text, so callers parse and format it themselves.
		/// </summary>
		public string FileSize {
			get {
				return m_iceLinkFile.FileSize;
			}
			set {
				m_iceLinkFile.FileSize = value;
			}
		}

		public string FileId {
			get {
				return m_iceLinkFile.FileId;
			}
			set {
				m_iceLinkFile.FileId = value;
			}
		}
	}

	public class IceLinkFile : XmppXElement {

		/// <summary>
		/// Initializes a new instance of the IceLinkFile class.
		/// </summary>
		public IceLinkFile()
			: base("bentley:IceLinkFile", "IceLinkFile") {
		}

		/// <summary>
		/// Copies each wrapper property into a new element, so later changes made through the
		/// wrapper do not reach this element; a null fileItem throws here.
		/// </summary>
		public IceLinkFile(IceLinkFileItem fileItem)
			: base("bentley:IceLinkFile", "IceLinkFile") {
			Type = fileItem.Type;
			Json = fileItem.Json;
			FileName = fileItem.FileName;
			FileSize = fileItem.FileSize;
			FileId = fileItem.FileId;
		}

		public IceLinkFile(IceLinkFileItemType type)
			: base("bentley:IceLinkFile", "IceLinkFile") {
			Type = type;
		}

		public IceLinkFileItemType Type {
			get {
				return GetAttributeEnum<IceLinkFileItemType>("type");
			}
			// Type is written as the enum name in lower case.
			set {
				SetAttribute("type", value.ToString().ToLower());
			}
		}

		public string Json {
			get {
				return GetTag("json");
			}
			set {
				SetTag("json", value);
			}
		}

		public string FileName {
			get {
				return GetTag("filename");
			}
			set {
				SetTag("filename", value);
			}
		}

		public string FileSize {
			get {
				return GetTag("filesize");
			}
			set {
				SetTag("filesize", value);
			}
		}

		public string FileId {
			get {
				return GetTag("fileid");
			}
			set {
				SetTag("fileid", value);
			}
		}
	}
}
