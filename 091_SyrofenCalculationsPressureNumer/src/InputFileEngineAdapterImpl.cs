/*
 * Runs the numerical engine from an existing input file rather than from a built model. Open and
 * Run take the same three file names, check licensing and pass the names to the native engine as
 * unmanaged UTF-16 strings. TestEngineErrorCode then turns the engine's return code into an error;
 * the two methods differ only in the native entry point they call. Both remember the input file
 * name so that SaveInputFile can copy it later. The model-based hooks do nothing or return empty
 * results, and the validation-message overrides throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Pressure;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Facilitates running calculations based on an input file.
	/// </summary>
	internal sealed class InputFileEngineAdapterImpl : EngineAdapterImplBase
	{
		/// <summary>
		/// Open or Run sets this field, so SaveInputFile needs one of them to have run first.
		/// </summary>
		private string m_inputFileName;

		#region HmEngineAdapter Implementation

		public sealed override void Open(params object[] @params)
		{
			string inputFileName = null;
			string reportFileName = null;
			string tempFileName = null;

			TestLicensingInfo(0, 5);

			// The arguments come in the order input, temp, then report file, and each is cast to
			// string. Passing fewer than three items throws IndexOutOfRangeException.
			inputFileName = (string) @params[0];
			tempFileName = (string) @params[1];
			reportFileName = (string) @params[2];

			m_inputFileName = inputFileName;

			// Each name is copied into unmanaged memory, which the native call reads as a pointer
			// to wide chars. The finally block frees all three copies even when the engine call
			// fails.
			IntPtr inputFilenameUnmanagedPtr = Marshal.StringToHGlobalUni(inputFileName);
			IntPtr tempFilenameUnmanagedPtr = Marshal.StringToHGlobalUni(tempFileName);
			IntPtr reportFilenameUnmanagedPtr = Marshal.StringToHGlobalUni(reportFileName);

			unsafe
			{
				try
				{
					TestEngineErrorCode(ENopen((char*) inputFilenameUnmanagedPtr.ToPointer(), (char*) tempFilenameUnmanagedPtr.ToPointer(), (char*) reportFilenameUnmanagedPtr.ToPointer()));
				}
				finally
				{
					// Deallocate unmanaged filename string.
					Marshal.FreeHGlobal(inputFilenameUnmanagedPtr);
					Marshal.FreeHGlobal(tempFilenameUnmanagedPtr);
					Marshal.FreeHGlobal(reportFilenameUnmanagedPtr);
				}
			}
		}
		public sealed override void Run(params object[] @params)
		{
			string inputFileName = null;
			string reportFileName = null;
			string tempFileName = null;

			TestLicensingInfo(0, 5);

			inputFileName = (string) @params[0];
			tempFileName = (string) @params[1];
			reportFileName = (string) @params[2];

			m_inputFileName = inputFileName;

			IntPtr inputFilenameUnmanagedPtr = Marshal.StringToHGlobalUni(inputFileName);
			IntPtr tempFilenameUnmanagedPtr = Marshal.StringToHGlobalUni(tempFileName);
			IntPtr reportFilenameUnmanagedPtr = Marshal.StringToHGlobalUni(reportFileName);

			unsafe
			{
				try
				{
					// This uses the same marshalling as Open but calls ENwtrcne instead of ENopen.
					TestEngineErrorCode(ENwtrcne((char*) inputFilenameUnmanagedPtr.ToPointer(), (char*) tempFilenameUnmanagedPtr.ToPointer(), (char*) reportFilenameUnmanagedPtr.ToPointer()));
				}
				finally
				{
					// Deallocate unmanaged filename string.
					Marshal.FreeHGlobal(inputFilenameUnmanagedPtr);
					Marshal.FreeHGlobal(tempFilenameUnmanagedPtr);
					Marshal.FreeHGlobal(reportFilenameUnmanagedPtr);
				}
			}
		}

		public sealed override void SaveInputFile(string targetFile)	
		{
			// Overwrites targetFile if it already exists.
			File.Copy(m_inputFileName, targetFile, true);
		}

		public IDictionary<string, string> CollectFeatureData(int calculationType)
		{
			// Always returns an empty dictionary, whatever calculationType is.
			IDictionary<string, string> features = DictionaryLibrary.NewDictionary<string, string>(0);
			return features;
		}

		public sealed override void SetBaselineMaximumVelocities(IDictionary baselineMaximumVelocities)
		{
		}
		
		public sealed override int[] GetFireFlowNodeIndices()
		{
			// Callers get null here, not an empty array.
			int[]	fireNodeIndices = null;
			return fireNodeIndices;
		}

		#endregion

		#region Validation

		protected sealed override IUserNotification[] CreateErrorUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId)
		{
			// All three validation hooks throw NotSupportedException, so any base-class call that
			// reports a validation message fails with that exception.
			throw new NotSupportedException();
		}

		protected sealed override IUserNotification[] CreateWarningUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId)
		{
			throw new NotSupportedException();
		}

		protected sealed override void ValidationError(int ownerElementID, MessageKeys errorMessageKey, int errorMessageKeyMapId)
		{
			throw new NotSupportedException();
		}

		protected sealed override int ValidationOwnerId
		{
			get
			{
				return -1;
			}
		}

		#endregion

		#region Protected Methods

		private protected sealed override int[] GetAllowedProductIDs()
		{
			return new int[] { 1248, 1249 };
		}

		#endregion
	}
}
