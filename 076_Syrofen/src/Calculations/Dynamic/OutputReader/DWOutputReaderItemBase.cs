using System;
using System.Collections;
using System.IO;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	/// <summary>
	/// Base class for all items contained within a DWOutputReader
	/// </summary>
	public abstract class DWOutputReaderItemBase : IDisposable
	{
		private FileStream fileStream;
		private DWOutputReader outputReader;

		/// <summary>
		/// Initializes a new instance of the <see cref="DWOutputReaderItemBase"/> class.
		/// </summary>
		/// <param name="fileStream"></param>
		/// <param name="outputReader"></param>
		public DWOutputReaderItemBase( FileStream fileStream, DWOutputReader outputReader )
		{
			this.fileStream = fileStream;
			this.outputReader = outputReader;
		}

		//*****************************************************************************************
		//Properties
        //*****************************************************************************************
        public bool SupportsLargeFiles
        {
            get
            {
                // Versions above 104 write 8-byte file offsets; 104 and below write 4-byte
                // offsets. OffsetSize and ReadOffset both rely on this single rule.
                if (OutputReader.Header.Version > 104) return true;
                return false;
            }
        }



        //*****************************************************************************************
        //Used by subclasses
        //*****************************************************************************************
		protected FileStream FileStream { get { return fileStream; } }
		protected BinaryReader BinaryReader { get { return OutputReader.BinaryReader; } }
		protected DWOutputReader OutputReader { get { return outputReader; } }

        protected int OffsetSize 
        { 
            get 
            {
                if (SupportsLargeFiles) return 8;
                return 4;
            } 
        }

        protected void DisposeDictionary(IDictionary dic)
        {
            // Every dictionary value must implement IDisposable or the cast throws; the dictionary
            // is emptied afterwards so values are not disposed twice.
            IDictionaryEnumerator enumerator = dic.GetEnumerator();
            while (enumerator.MoveNext())
                ((IDisposable)enumerator.Value).Dispose();

            dic.Clear();
        }
        protected Int64 ReadOffset()
        {
            if (SupportsLargeFiles) return BinaryReader.ReadInt64();
            // A 4-byte offset is widened to Int64 so callers handle both formats the same way.
            return BinaryReader.ReadInt32();
        }

		#region IDisposable Members

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the object is reclaimed by garbage collection.
		/// </summary>
		public virtual void Dispose()
        {}

		#endregion
	}
}
