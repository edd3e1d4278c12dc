/*
 * A disposable working file that is opened in a chosen mode and then read or written in binary. It
 * can also seek, read doubles at an offset, flush, close, reopen and delete itself.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWorkingFileStream: IDisposable
	{
		string Filename { get; }
		void Open(WorkingFileMode mode);
		bool IsOpen { get; }
		void Seek(long offset, SeekOrigin origin);
		BinaryReader Reader { get; }
		double ReadDouble();
		double ReadDouble(long offset, SeekOrigin origin);
		BinaryWriter Writer { get; }
		void Flush();
		void Close();
		void Delete();
		void Reopen();
	}
}
