/*
 * Represents one row of a tables list. Each row pairs a local working file with a source file that
 * is reached through an IFileProxy, and it is saved as four XML attributes by Write and restored
 * by Read. The constructor or Read builds the proxy from the source location string, and
 * SourceFileLocation prefers the proxy's local file name over that string. The synchronize methods
 * copy files between the two locations and record the source's last write time as a baseline,
 * which WarnForOverwrite later compares to spot changes made elsewhere. The file and proxy
 * operations catch any exception, trace it, and return false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Storage;
using System.Globalization;
using System.Threading;
using Syrofen.Support.Library;
using System.IO;
using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// Represents a row of the My Tables list.
	/// </summary>
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class depends on a lot of classes" )]
	public class FlexTableMyTablesElement : ElementListManagerElementBase, IStorageAtom, INamable
	{
		#region Fields

		private string label;
		private string localFileLocation;
		private string sourceFileLocation;
		private DateTime lastWriteTimeUtc;

		/// <summary>
		/// A null default is used when an attribute is missing and by the short constructor, so a
		/// new row starts with no label and no paths.
		/// </summary>
		private static string DEFAULT_STRING = null;
		/// <summary>
		/// MinValue stands for "no baseline recorded"; Read also stores it when no source location
		/// resolves.
		/// </summary>
		private static DateTime DEFAULT_DATETIME = DateTime.MinValue;

		private IDomainDataSet domainDataSet;
		private IFileProxy sourceFileLocationProxy = null;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexTableMyTablesElement"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="manager">The manager.</param>
		public FlexTableMyTablesElement( int id, FlexTableMyTablesElementManager manager )
			: this( id, manager, DEFAULT_STRING, DEFAULT_STRING, DEFAULT_STRING, DEFAULT_DATETIME )
		{
		}

		/// <summary>
		/// These attribute names are shared by Read and Write, so renaming one stops previously
		/// saved rows from reading back that value.
		/// </summary>
		private string labelAttribute = "Label";
		private string localFileLocationAttribute = "LocalFileLocation";
		private string sourceFileLocationAttribute = "SourceFileLocation";
		private string lastWriteTimeUtcAttribute = "LastWriteTimeUtc";

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		public FlexTableMyTablesElement( int id, FlexTableMyTablesElementManager manager,
				string alabel, 
				string alocalfilelocation, 
				string asourcefilelocation, 
				DateTime alastwritetimeutc
				)
			: base( id, manager )
		{
			label = alabel;
			localFileLocation = alocalfilelocation;
			// Only the proxy is built here and the sourceFileLocation field stays unset, unlike in
			// Read. As a result, SourceFileLocation and SourceFileLocationDisplayString depend on
			// the proxy for rows created this way.
			sourceFileLocationProxy = FileProxyFactory.CreateAndDeserialize(asourcefilelocation, true, false);
			
			lastWriteTimeUtc = alastwritetimeutc;
		}

		#endregion Constructors

		#region Properties

		public string Name
		{
			get
			{
				return "FlexTableMyTablesElement";
			}
		}

		public override string Label
		{
			get
			{
				return label;
			}
			set
			{
				label = value;
			}
		}

		public string LocalFileLocation
		{
			get
			{
				return localFileLocation;
			}
			set
			{
				localFileLocation = value;
			}
		}

		public string SourceFileLocation
		{
			get
			{
				// The proxy's local file name wins; the stored string is the fallback when there
				// is no proxy or the proxy has no local name.
				if (sourceFileLocationProxy != null && sourceFileLocationProxy.LocalFileName != null)
				{
					return sourceFileLocationProxy.LocalFileName;
				}
				else
				{
					return sourceFileLocation;
				}
			}
		}

		public string SourceFileLocationDisplayString
		{
			get
			{
				// The raw stored string is preferred here, unlike in SourceFileLocation, so Write
				// saves the text that was read rather than a resolved local path.
				if (sourceFileLocation != null)
				{
					return sourceFileLocation;
				}
				if (sourceFileLocationProxy != null)
				{
					return sourceFileLocationProxy.ToString();
				}

				return null;
			}
		}

		public IFileProxy SourceFileLocationProxy
		{
			get
			{
				return sourceFileLocationProxy;
			}
			set
			{
				sourceFileLocationProxy = value;
			}
		}

		public DateTime LastWriteTimeUtc
		{
			get
			{
				return lastWriteTimeUtc;
			}
			set
			{
				lastWriteTimeUtc = value;
			}
		}

		#endregion Properties

		#region IStorageAtom Members

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

			label = stream.ReadStringAttribute(labelAttribute, DEFAULT_STRING);
			localFileLocation = stream.ReadStringAttribute(localFileLocationAttribute, DEFAULT_STRING);
			sourceFileLocation = stream.ReadStringAttribute(sourceFileLocationAttribute, DEFAULT_STRING);
			// The proxy is rebuilt from the raw attribute text on every Read, replacing any
			// earlier proxy.
			sourceFileLocationProxy = FileProxyFactory.CreateAndDeserialize(sourceFileLocation, true, true);
			// The timestamp is read only when a source location resolves; otherwise the baseline
			// is reset to MinValue.
			lastWriteTimeUtc = (SourceFileLocation == null) ? DEFAULT_DATETIME : stream.ReadDateTimeAttribute(lastWriteTimeUtcAttribute, DEFAULT_DATETIME);
		}

		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

			stream.WriteAttribute(labelAttribute, label);
			stream.WriteAttribute(localFileLocationAttribute, localFileLocation);
			// Writing the display string keeps the text that the next Read passes back to
			// FileProxyFactory.CreateAndDeserialize.
			stream.WriteAttribute(sourceFileLocationAttribute, SourceFileLocationDisplayString);
			stream.WriteAttribute(lastWriteTimeUtcAttribute, lastWriteTimeUtc);
		}

		public override string ToString()
		{
			// Uses the resolved SourceFileLocation, so the output can differ from what Write
			// saves.
			return string.Format("Label={0}, LocalFileLocation={1}, SourceFileLocation={2}, LastWriteTimeUtc={3}", label, localFileLocation, SourceFileLocation, lastWriteTimeUtc);
		}


		#endregion

		#region Simulation Methods

		public void SetDomainDataSet(IDomainDataSet domainDataSet)
		{
			this.domainDataSet = domainDataSet;
		}

		public bool DeleteLocalFiles()
		{
			try
			{
				// A row with no local file has nothing to delete and counts as success.
				if (LocalFileLocation == null)
				{
					return true;
				}
				// The path is removed from the shared manager's dictionaries before the file is
				// deleted.
				SharedFlexTableManager.RemoveFromDictionaries(LocalFileLocation);
				File.Delete(LocalFileLocation);

                // Remove the backup file as well if exists
                string BackupFileName = string.Format("{0}.bak", Path.Combine(Path.GetDirectoryName(LocalFileLocation),
                    Path.GetFileNameWithoutExtension(LocalFileLocation)));
                // Example: C:\t\a.xml gives C:\t\a.bak. File.Delete does nothing when the file
                // does not exist, so a missing backup is not an error.
                File.Delete(BackupFileName);

			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "DeleteLocalFiles", ex);
				return false;
			}

			return true;
		}

		// sync means a check-out overwriting whatever you have
		public bool SynchronizeFromMyTablesElement()
		{
			try
			{
				// Overwrites the local copy. The new baseline below is the source's timestamp, so
				// WarnForOverwrite reports no change right after this.
				File.Copy(this.SourceFileLocation, this.LocalFileLocation, true);
				if (File.Exists(this.SourceFileLocation))
				{
					this.LastWriteTimeUtc = File.GetLastWriteTimeUtc(this.SourceFileLocation);
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "SynchronizeFromMyTablesElement", e);
				return false;
			}

			return true;
		}

		// sync means a check-in overwriting whatever is in the vault
		public bool SynchronizeToMyTablesElement()
		{
			try
			{
				// When the source is not writable, the method returns false without committing or
				// copying.
				if (this.SourceFileLocationProxy.IsWritable)
				{
					// CommitSingle is called on the local path before File.Copy, so its effect on
					// the local file is included in what is copied to the source.
					SharedFlexTableManager.CommitSingle(LocalFileLocation);
					File.Copy(this.LocalFileLocation, this.SourceFileLocation, true);
					if (File.Exists(this.SourceFileLocation))
					{
						this.LastWriteTimeUtc = File.GetLastWriteTimeUtc(this.SourceFileLocation);
					}
				}
				else
				{
					return false;
				}
			} catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "SynchronizeToMyTablesElement", e);
				return false;
			}

			return true;
		}

		// save as a new vault location -- operates on local file on disk
		public bool SaveAsMyTablesElement(string newFilename)
		{
			try
			{
				SharedFlexTableManager.CommitSingle(LocalFileLocation);
				// Any existing file at newFilename is overwritten; this row's paths and baseline
				// stay unchanged.
				File.Copy(LocalFileLocation, newFilename, true);
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "SaveAsMyTablesElement", e);
				return false;
			}
			return true;
		}

		public bool CheckoutMyTablesElement()
		{
			try
			{
				if (this.SourceFileLocationProxy != null)
				{
					// A false result from the proxy is returned as failure, while a row without a
					// proxy counts as success; the same pattern applies to the next three methods.
					bool success = this.SourceFileLocationProxy.MakeWritable();
					if (!success)
					{
						return false;
					}
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "CheckoutMyTablesElement", e);
				return false;
			}
			return true;
		}

		public bool CopyOutMyTablesElement()
		{
			try
			{
				if (this.SourceFileLocationProxy != null)
				{
					// Returns false when the proxy cannot bring the source file up to date.
					bool success = this.SourceFileLocationProxy.EnsureFileIsUpToDate();
					if (!success)
					{
						return false;
					}
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "CopyOutMyTablesElement", e);
				return false;
			}
			return true;
		}

		public bool FreeMyTablesElement()
		{
			try
			{
				if (this.SourceFileLocationProxy != null)
				{
					// Returns false when the proxy cannot release the source file.
					bool success = this.SourceFileLocationProxy.SilentlyUnlock();
					if (!success)
					{
						return false;
					}
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "FreeMyTablesElement", e);
				return false;
			}
			return true;
		}

		public bool WarnForOverwrite(out string lastUpdate, out string lastSync)
		{
			try
			{
				if (this.SourceFileLocationProxy != null)
				{
					// The result is ignored; the call only refreshes the source file before its
					// timestamp is compared.
					this.SourceFileLocationProxy.EnsureFileIsUpToDate();
				}

				// File.GetLastWriteTimeUtc returns a fixed placeholder time for a missing file, so
				// the Exists check keeps a missing source from counting as a change. Example: with
				// a baseline of 10:00 UTC and a source written at 10:05 UTC, the method returns
				// true with both times converted to local time.
				DateTime lastVaultWriteTimeUtc = File.GetLastWriteTimeUtc(this.SourceFileLocation);
				if (!lastVaultWriteTimeUtc.Equals(this.LastWriteTimeUtc) && File.Exists(this.SourceFileLocation))
				{
					DateTime lastWriteTimeLocal = lastVaultWriteTimeUtc.ToLocalTime();
					DateTime lastSyncTimeLocal = this.LastWriteTimeUtc.ToLocalTime();

					CultureInfo thisCulture = Thread.CurrentThread.CurrentCulture;
					// Both times are formatted with the current thread culture for display.
					lastUpdate = lastWriteTimeLocal.ToString(thisCulture);
					lastSync = lastSyncTimeLocal.ToString(thisCulture);
					return true;
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "CheckinMyTablesElement", e);
			}

			// Null outputs and false mean there is no change, the source is missing, or an error
			// occurred.
			lastUpdate = null;
			lastSync = null;
			return false;
		}

		public bool CheckinMyTablesElement()
		{
			try
			{
				if (this.SourceFileLocationProxy != null)
				{
					// FlushFileChanges(true) failing makes the check-in report false.
					bool success = this.SourceFileLocationProxy.FlushFileChanges(true);
					if (!success)
					{
						return false;
					}
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "CheckinMyTablesElement", e);
				return false;
			}
			return true;
		}
		#endregion
	}
}
