using System;
using System.Data;
using System.IO;

using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// Stores a FlexTableManagerCache in a settings or flex table file, as the data set's XML in
	/// one attribute. After a read, ProductVersionLastModified names the product version that
	/// last wrote the file.
	/// </summary>
	public class FlexTableManagerStorageElement : InstanceStorageElementBase
	{
		private const int VERSION = 1;

		private FlexTableManagerCache m_flexTableManagerCache = new FlexTableManagerCache();
		private Version m_versionLastModified = new Version(0, 0, 0, 0);

		public FlexTableManagerStorageElement(int aiId) : base(aiId, "FlexTableManager")
		{
		}

		public FlexTableManagerCache FlexTableManagerCache
		{
			get { return m_flexTableManagerCache; }
		}

		public Version ProductVersionLastModified
		{
			get { return m_versionLastModified; }
		}

		public override int Version
		{
			get { return VERSION; }
		}

		/// <summary>
		/// From now on this element stores the given cache.
		/// </summary>
		public void UpdateFlexTableManagerCache(FlexTableManagerCache aflexTableManagerCache)
		{
			m_flexTableManagerCache = aflexTableManagerCache;
		}

		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			if (astream.FileHeader != null)
			{
				m_versionLastModified = astream.FileHeader.ProductVersionLastModified;
			}

			m_flexTableManagerCache.Clear();
			string xml = astream.ReadStringAttribute("FlexTableManagerCache");
			if (!string.IsNullOrEmpty(xml))
			{
				using (StringReader reader = new StringReader(xml))
				{
					m_flexTableManagerCache.ReadXml(reader, XmlReadMode.IgnoreSchema);
				}
				m_flexTableManagerCache.AcceptChanges();
			}
		}

		public override void Write(IStorageWriteStream astream)
		{
			using (StringWriter writer = new StringWriter())
			{
				m_flexTableManagerCache.WriteXml(writer, XmlWriteMode.IgnoreSchema);
				astream.WriteAttribute("FlexTableManagerCache", writer.ToString());
			}
		}
	}
}
