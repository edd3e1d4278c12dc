namespace Syrofen.Calculations.HHSolver.Domain.Support
{
	using System;
	using System.IO;

	using Syrofen.Support.Support;

	[ExcludeFromCodeCoverage]
	public class CalculationLogFile : CalculationLogBase
	{
		private bool m_boolDisposed;
		private bool m_boolKeepOpen;
		private StreamWriter m_streamwriter;
		private string m_stringPath;

		#region Constructors (2)
		/// <summary>
		/// Initializes a new instance of the CalculationLogFile class.
		/// </summary>
		/// <param name="astring">Path of the log file to create.</param>
		public CalculationLogFile(string astring)
			: this(astring, true, FileMode.Append)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalculationLogFile class.
		/// </summary>
		/// <param name="astring">Path of calculation log file.</param>
		/// <param name="aboolKeepOpen">Flag determining whether log file should remain open while 
		/// calculation are in progress.</param>
		/// <param name="fileMode">File mode used when opening or creating log file.</param>
		public CalculationLogFile(string astring, bool aboolKeepOpen, FileMode fileMode)
		{
			// The path is stored before the writer is opened because OpenWriter reads it through
			// Path.
			this.m_stringPath = astring;
			this.m_boolKeepOpen = aboolKeepOpen;

			// Open calculation log file.
			if (this.KeepOpen)
			{
				// When the file is not kept open, nothing is opened here; each Write opens and
				// closes the file itself.
				this.OpenWriter(fileMode);
			}
		}
		#endregion

		#region Public Methods (3)

		/// <summary>
		/// Delete calculation log file.
		/// </summary>
		public virtual void Delete()
		{
			// Close output file.
			this.CloseWriter();

			// Remove calculation log file.
			File.Delete(this.Path);
		}

		/// <summary>
		/// Flush log file stream.
		/// </summary>
		public override void Flush()
		{
			if (this.Writer != null)
			{
				this.Writer.Flush();
			}
		}

		/// <summary>
		/// Write a string to calculation log file.
		/// </summary>
		/// <param name="astring">Line to write to calculation log.</param>
		public override void Write(string astring)
		{
			// With KeepOpen, a failed open in the constructor leaves InError true, and every later
			// write is dropped silently.
			if (!this.InError)
			{
				if (!this.KeepOpen)
				{
					// Open and close per write always uses Append, so earlier lines survive
					// whatever mode the constructor was given.
					this.OpenWriter(FileMode.Append);
				}
				// Can still be null if the open failed; in open-per-write mode the text is lost
				// without an error.
				if (this.Writer != null)
				{
					this.Writer.Write(astring);
				}
				if (!this.KeepOpen)
				{
					this.CloseWriter();
				}
			}
		}
		#endregion

		#region Properties (2)
		/// <summary>
		/// Whether calculation log file is in an error state.
		/// </summary>
		public override bool InError
		{
			get
			{
				// Only kept-open logs can be in error; an open-per-write log reports false even
				// when every open fails.
				return this.KeepOpen && this.Writer == null;
			}
		}

		/// <summary>
		/// Path of calculation log file.
		/// </summary>
		public string Path
		{
			get
			{
				return this.m_stringPath;
			}
		}
		#endregion

		#region Protected Methods (4)
		/// <summary>
		/// Close calculation log file stream.
		/// </summary>
		protected void CloseWriter()
		{
			if (this.Writer != null)
			{
				this.m_streamwriter.Close();
				// Cleared so OpenWriter can reopen and Flush and Write skip the writer after
				// closing.
				this.m_streamwriter = null;
			}
		}

		/// <summary>
		/// Implements Dispose to allow managed code to free up resources.
		/// Not thread safe. Calling Dispose multiple times from multiple threads
		/// can cause object to dispose multiple times.
		/// </summary>
		/// <param name="aboolDisposeManaged"></param>
		protected override void Dispose(bool aboolDisposeManaged)
		{
			// The flag makes repeated Dispose calls a no-op on one thread.
			if (!this.m_boolDisposed)
			{
				// Dispose of managed resources.
				if (aboolDisposeManaged)
				{
					this.CloseWriter();
				}
				this.m_boolDisposed = true;
			}
		}

		/// <summary>
		/// Whether log file remains open while calculations are being performed.
		/// </summary>
		protected bool KeepOpen
		{
			get
			{
				return this.m_boolKeepOpen;
			}
		}

		/// <summary>
		/// Open calculation log file stream.
		/// </summary>
		/// <param name="fileMode">File mode used when opening or creating log file.</param>
		protected void OpenWriter(FileMode fileMode)
		{
			if (this.Writer == null)
			{
				try
				{
					// FileShare.ReadWrite lets other readers and writers use the log while this
					// stream holds it open.
					FileStream fileStream = new FileStream(this.Path, fileMode, FileAccess.Write, FileShare.ReadWrite);
					this.m_streamwriter = new StreamWriter(fileStream);
				}
				catch (Exception)
				{
					//nothing can really be done if an error occurred.
				}
			}
		}

		/// <summary>
		/// Stream writer used to write to calculation log file.
		/// </summary>
		protected StreamWriter Writer
		{
			get
			{
				return this.m_streamwriter;
			}
		}
		#endregion
	}
}
