/*
 * Writes the opening section of the file. It writes the shared marker, version 1 and a count, then
 * one record per registered section definition. Each record holds the section type as an Int32,
 * followed by the element type, type ID, owner ID and ID, in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;


namespace Syrofen.Calculations.HHSolver.Output
{
	public class HeaderFileSectionWriter : FileSectionWriterBase, IHeaderFileSectionWriter
	{
		#region Constructors

		public HeaderFileSectionWriter() : base(OutputSectionType.Header)
		{
			SectionDefinitions = new List<IFileSectionDefinition>();
		}

		#endregion Constructors

		#region Public Methods

		public override void Write(BinaryWriter writer)
		{
			writer.Write(MAGIC_NUMBER);
			writer.Write(Version);
			writer.Write(SectionDefinitions.Count);
			for (Int32 i = 0; i < SectionDefinitions.Count; ++i)
			{
				IFileSectionDefinition section = SectionDefinitions[i];
				writer.Write((Int32)section.SectionType);
				writer.Write(section.ModelingElementType);
                writer.Write(section.ElementTypeID);
                writer.Write(section.OwnerID);
				writer.Write(section.ID);
			}
		}

		public void AddSectionDefinition(IFileSectionDefinition definition)
		{
			// NullSection definitions are dropped here, so they never appear in the count or the
			// records that Write emits.
			if (definition.SectionType == OutputSectionType.NullSection)
			{
				return;
			}
			SectionDefinitions.Add(definition);
		}

		#endregion

		#region Properties
		public override Int32 Version
		{
			get { return 1; }
		}

		private IList<IFileSectionDefinition> SectionDefinitions { get; set; }

		#endregion Properties
	}
}
