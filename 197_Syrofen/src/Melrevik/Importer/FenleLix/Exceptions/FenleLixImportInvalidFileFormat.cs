/*
 * Thrown when a file ends early or a line splits into the wrong number of values. The
 * FormatException constructor keeps the inner exception in a field but gives the base no message,
 * so Message is the default one.
 */
using System;

using Syrofen.Support.User;

namespace Syrofen.Melrevik.Importer.FenleLix.Exceptions
{
	public class FenleLixImportInvalidFileFormat : ApplicationException
	{
		private string m_strExceptionMessage;
		private FormatException m_formatException ;

		public FenleLixImportInvalidFileFormat(FormatException aformatException) : base( )
		{
			m_formatException = aformatException;
		}

		public FenleLixImportInvalidFileFormat( string astrMessage ) : base( astrMessage )
		{
		}

		public FenleLixImportInvalidFileFormat() : this( "Invalid file format." )
		{
		}

		public override string Message
		{
			get
			{
				return base.Message;
			}
		}
	}
}
