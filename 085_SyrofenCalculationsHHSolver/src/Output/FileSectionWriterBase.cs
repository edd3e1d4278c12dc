/*
 * Base class for binary file section writers. It fixes a section's type at construction and keeps
 * a list of output elements that can be added and later looked up. Each subclass supplies its own
 * byte layout and version number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output
{
	public abstract class FileSectionWriterBase : IFileSectionWriter
	{
		#region Fields
		/// <summary>
		/// Marker value that both the header and footer writers write into the file.
		/// </summary>
		protected const Int32 MAGIC_NUMBER		= 12282012;
		#endregion

		#region Constructors

		public FileSectionWriterBase(OutputSectionType sectionType)
		{
			SectionType = sectionType;
			Output		= new List<IHHOutputElement>();
		}

		#endregion Constructors

		#region Public Methods

		public virtual void AddOutput(IHHOutputElement output)
		{
			Output.Add(output);
		}

		public virtual IHHOutputElement GetOutput(object key)
		{
			// Compares the UID and the key by their string forms. The first match wins, and no
			// match returns null. The cast always holds because the only setter is private and is
			// given a List in the constructor.
			return ((List<IHHOutputElement>)Output).Find(o => o.UID.ToString() == key.ToString());
		}

		#endregion

		#region Properties

		public OutputSectionType SectionType			{ get; private set; }
		protected IList<IHHOutputElement> Output		{ get; private set; }

		#endregion Properties

		#region IFileSectionWriter Members
		public abstract void Write(BinaryWriter writer);
		public abstract Int32 Version { get; }
		#endregion
	}
}
