/*
 * Runs a full export. It loads the conduits for the pipe IDs and orients them to the outfall,
 * converts them to a file object with a processor chosen by the subclass, and writes that file to
 * the path inside a progress task. Subclasses decide the processor, the conversion and the written
 * format. The last converted file can be read through MDFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Export
{
	public abstract class FenleLixFileExporter
	{
		private MDDataLoaderFactory _Factory;
		private IFenleLixFile _MDFile;
		private IProgressIndicator _ProgressIndicator;

		protected abstract IFenleLixFile ConvertToFenleLixFile(IList<FenleLixConduit> conduits, FenleLixDataToFenleLixFileProcessor fileProcessor);

		protected abstract void WriteFileImpl(IFenleLixFile file, string filePath);
	
		protected abstract FenleLixDataToFenleLixFileProcessor GetBentleyConduitProcessor( IBranchManager branchManager, Func<FenleLixConduit,string> numberGetter );

		/// <summary>
		/// With no indicator given, a NullProgressIndicator is used, so the progress calls below
		/// never need a null check.
		/// </summary>
		public FenleLixFileExporter(MDDataLoaderFactory factory)
			: this(new NullProgressIndicator(), factory) { }
		
		public FenleLixFileExporter(IProgressIndicator progressIndicator, MDDataLoaderFactory factory)
		{
			_Factory = factory;
			_ProgressIndicator = progressIndicator;
		}
		
		public bool Export(string filePath, IEnumerable<int> pipeIDs, int outfallID, IBranchManager branchManager, Func<FenleLixConduit, string> numberGetter)
		{
			bool success = true;

			try
			{
				var fileData = new BentleyDataToFenleLixDataProcessor(_Factory, outfallID, _ProgressIndicator);
				var conduits = fileData.LoadConduitData( pipeIDs.ToList() );

				var fileProcessor = GetBentleyConduitProcessor( branchManager, numberGetter );
				
				// Stored before the write, so MDFile holds the converted file even if writing then
				// throws.
				_MDFile = ConvertToFenleLixFile( conduits, fileProcessor );
				WriteFenleLixFile( _MDFile, filePath);
			}
			catch ( Exception e )
			{
				// Every exception is rethrown, so a call that returns always returns true. Callers
				// learn of a failure only through the exception.
				success = false;
				throw e;
			}

			return success;
		}
		
		private void WriteFenleLixFile( IFenleLixFile file, string filePath )
		{
			_ProgressIndicator.AddTask("Writing to file: " + filePath);
			_ProgressIndicator.IncrementTask();
			_ProgressIndicator.BeginTask(1);
			
			this.WriteFileImpl( file, filePath );
			
			_ProgressIndicator.EndTask();
		}
		
		public IFenleLixFile MDFile { get { return _MDFile; } }
		
		protected MDDataLoaderFactory Factory { get { return _Factory; } }
		protected IProgressIndicator ProgressIndicator { get { return _ProgressIndicator; } }
	}
}
