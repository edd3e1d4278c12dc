/*
 * Writes the closing section of the file: version 1 followed by the shared marker, which is the
 * reverse of the order the header writer uses.
 */
using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output
{
	public class FooterFileSectionWriter : FileSectionWriterBase
	{
		#region Constructors

		public FooterFileSectionWriter()
			: base(OutputSectionType.Footer)
		{
		}

		#endregion Constructors

		#region Public Methods

		public override Int32 Version
		{
			get { return 1; }
		}

		public override void Write(BinaryWriter writer)
		{
			writer.Write(Version);
			writer.Write(MAGIC_NUMBER);
		}

		#endregion
	}
}
