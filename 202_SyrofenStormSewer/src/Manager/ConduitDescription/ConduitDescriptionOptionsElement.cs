/*
 * Holds four integer settings, a start value and a step for branch IDs and for branch element IDs,
 * and saves them as XML attributes through the storage element interface. The constructor sets the
 * defaults 1, 1, 0 and 1. Read replaces each value from the stream, Write emits the same four
 * attribute names, and InitializeElement copies all four values from another instance.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.StormSewer.Manager.ConduitDescription
{
	public class ConduitDescriptionOptionsElement : IStorageElement
	{
		/// <summary>
		/// Backing fields are assigned directly only in DefaultValues; everywhere else they change
		/// through the public properties.
		/// </summary>
		int m_iBranchIDStart;
		int m_iBranchIDIncrement;
		int m_iBranchElementIDStart;
		int m_iBranchElementIDIncrement;

		public int BranchIDStart
		{
			get { return m_iBranchIDStart; }
			set { m_iBranchIDStart  = value; }
		}

		public int BranchIDIncrement
		{
			get { return m_iBranchIDIncrement; }
			set { m_iBranchIDIncrement = value; }
		}


		public int BranchElementIDStart
		{
			get { return m_iBranchElementIDStart; }
			set { m_iBranchElementIDStart = value; }
		}

		public int BranchElementIDIncrement
		{
			get { return m_iBranchElementIDIncrement; }
			set { m_iBranchElementIDIncrement = value; }
		}

		public ConduitDescriptionOptionsElement()
		{
			DefaultValues();
		}

		public void PostRead()
		{
		}

		/// <summary>
		/// The stream is cast to the XML read stream interface, and aiVersion is not consulted. The
		/// second argument of each call equals the value DefaultValues gives the same property, so
		/// the two stay consistent.
		/// </summary>
		public void Read(IStorageReadStream astorageReadStream, int aiVersion)
		{
			IStorageXmlReadStream xmlReadStream = astorageReadStream as IStorageXmlReadStream;

			BranchIDStart  = xmlReadStream.ReadIntAttribute("BranchIDStart", 1);
			BranchIDIncrement = xmlReadStream.ReadIntAttribute("BranchIDIncrement", 1);
			BranchElementIDStart = xmlReadStream.ReadIntAttribute("BranchElementIDStart", 0);
			BranchElementIDIncrement = xmlReadStream.ReadIntAttribute("BranchElementIDIncrement", 1);

		}
		/// <summary>
		/// The attribute names must match those in Read exactly. Renaming one on only one side
		/// means a saved value is not read back.
		/// </summary>
		public void Write(IStorageWriteStream astorageWriteStream)
		{
			IStorageXmlWriteStream xmlWriteStream = astorageWriteStream as IStorageXmlWriteStream;

			xmlWriteStream.WriteAttribute("BranchIDStart", BranchIDStart);
			xmlWriteStream.WriteAttribute("BranchIDIncrement", BranchIDIncrement);
			xmlWriteStream.WriteAttribute("BranchElementIDStart", BranchElementIDStart);
			xmlWriteStream.WriteAttribute("BranchElementIDIncrement", BranchElementIDIncrement);
		}

		/// <summary>
		/// Copies all four values, so aelementSelected must not be null.
		/// </summary>
		public void InitializeElement(ConduitDescriptionOptionsElement aelementSelected)
		{
			BranchIDStart  = aelementSelected.BranchIDStart;
			BranchIDIncrement = aelementSelected.BranchIDIncrement;
			BranchElementIDStart = aelementSelected.BranchElementIDStart;
			BranchElementIDIncrement = aelementSelected.BranchElementIDIncrement;
		}

		public int Id
		{
			get { return 40; }
		}

		public bool LazyRead
		{
			get { return false; }
		}

		public int Version
		{
			get { return 1; }
		}
		public string  Name
		{
			get { return "ConduitDescriptionOptionsElement"; }
		}

		/// <summary>
		/// Called only from the constructor, so a new instance starts with IDs at 1 stepping by 1
		/// and element IDs at 0 stepping by 1.
		/// </summary>
		void DefaultValues()
		{
			m_iBranchIDStart  = 1;
			m_iBranchIDIncrement = 1;
			m_iBranchElementIDStart = 0;
			m_iBranchElementIDIncrement = 1;
		}
	}
}
