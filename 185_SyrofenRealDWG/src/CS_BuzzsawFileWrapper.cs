using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using Microsoft.Win32;

using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.RealDWG
{
	// Define ACADEntityType enum.
	public enum ACADEntityType
	{
		Points = 5,
		Text = 3,
		Area = 2,
		Polyline = 1,
		Point = 0,
		Rectangle = 4,
	}




	// AutoCADFile class encapsulates operations on a AutoCADFilenative object.
	// It includes both native P/Invoke pointer operations and .NET interop.
	public partial class AutoCADFile : System.IDisposable
	{
		//================================================================================
		//  Instance fields and constructor

		private unsafe AutoCADFileNative *m_AutoCADFileNative;


		public unsafe AutoCADFile( bool isMatchingRealDWGEnv )
		{
			m_AutoCADFileNative = null;

			// Allocate AutoCADFileNative native object.
			m_AutoCADFileNative = CS_tmpMethods.AutoCADFileNative_new( isMatchingRealDWGEnv );
		}

		///<summary>Constructor for backwards compatibility.</summary>
		public unsafe AutoCADFile()
		{
			m_AutoCADFileNative = null;

			// Allocate AutoCADFileNative native object.
			m_AutoCADFileNative = CS_tmpMethods.AutoCADFileNative_new( false );
		}

		//================================================================================
		//  IDisposable implementation
		//    Dispose( bool ) executes in two distinct scenarios.
		//    If disposing is true the method has been called directly
		//    or indirectly by a user's code via the Dispose() method.
		//    If disposing is false the method were called by the runtime from
		//    inside the object's finalizer.

		~AutoCADFile()
		{
			// Finalizer calls Dispose(false)
			Dispose( false );
		}

		private void Destroy()
		{
			ReleaseNative();
		}

		private unsafe void ReleaseNative()
		{
			// Delete unmanaged pointers.
			if ( m_AutoCADFileNative != null )
			{
				CS_tmpMethods.AutoCADFileNative_delete( m_AutoCADFileNative );
				// Clearing the pointer makes release idempotent, so Dispose followed by the
				// finalizer, or a second Dispose, never deletes the native object twice.
				m_AutoCADFileNative = null;
			}
		}

		/// <summary>
		/// Both branches end in ReleaseNative. The finalizer path only touches the native pointer
		/// and no other managed objects.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if ( disposing )
			{
				Destroy();
			}
			else
			{
				ReleaseNative();
			}
		}

		#region IDisposable  Members
		public void Dispose()
		{
			Dispose( true );
			// The native object is already gone, so the finalizer would have nothing left to do.
			GC.SuppressFinalize( this );
		}
		#endregion // IDisposable  Members

		//================================================================================
		//  Wrappers for member functions

		/// Wrapper for native call:
		///   boolean AutoCADFileNative.initializeRealDWG();
		public unsafe bool InitializeRealDWG()
		{
			bool retValue;

			//Using the executing assmebly gets the path to this file, minus the filename.  Pretty resilient way of gettimg current directory
			//We want the sibling directory "RealDwg" - This way we don't have to know where the file is on the user's system
			string execDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// The RealDwg folder is looked up beside this assembly, not in the current working
			// directory, so it moves with the install location.
			string directoryWithRealDWGSubdirectory = Path.Combine(execDirectory, "RealDwg");

			IntPtr unmanagedString = Marshal.StringToHGlobalUni(directoryWithRealDWGSubdirectory);
			// StringToHGlobalUni gives a null-terminated UTF-16 copy that is freed right after the
			// call, so the native side must copy the path and not keep the pointer.
			retValue = CS_tmpMethods.AutoCADFileNative_initializeRealDWG(m_AutoCADFileNative, (char*) unmanagedString.ToPointer());
			Marshal.FreeHGlobal( unmanagedString );
			return retValue;
		}

		/// Wrapper for native call:
		///   ACADEntityType AutoCADFileNative.getEntityType();
		public unsafe ACADEntityType GetEntityType()
		{
			ACADEntityType retValue;

			// Every wrapper passes the native pointer unchecked, so none of them may be called
			// after Dispose has set it to null.
			retValue = (ACADEntityType) CS_tmpMethods.AutoCADFileNative_getEntityType(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   int AutoCADFileNative.getPosition();
		public unsafe int GetPosition()
		{
			int retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getPosition(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   void AutoCADFileNative.moveFirst();
		public unsafe void MoveFirst()
		{
			CS_tmpMethods.AutoCADFileNative_moveFirst(m_AutoCADFileNative);
		}

		/// Wrapper for native call:
		///   void AutoCADFileNative.moveNext();
		public unsafe void MoveNext()
		{
			CS_tmpMethods.AutoCADFileNative_moveNext(m_AutoCADFileNative);
		}

		/// Wrapper for native call:
		///   void AutoCADFileNative.movePrevious();
		public unsafe void MovePrevious()
		{
			CS_tmpMethods.AutoCADFileNative_movePrevious(m_AutoCADFileNative);
		}

		/// Wrapper for native call:
		///   bool AutoCADFileNative.isEof();
		public unsafe bool IsEOF()
		{
			bool retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_isEof(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   bool AutoCADFileNative.openFileForDrawing(char *filename);
		public unsafe bool OpenFileForDrawing( string filename )
		{
			bool retValue;

			IntPtr unmanagedString = Marshal.StringToHGlobalUni(filename);
			// The same marshalling rule as in InitializeRealDWG applies: the filename buffer lives
			// only for the duration of this call.
			retValue = CS_tmpMethods.AutoCADFileNative_openFileForDrawing(m_AutoCADFileNative, (char*) unmanagedString.ToPointer());
			Marshal.FreeHGlobal( unmanagedString );
			return retValue;
		}

		/// Wrapper for native call:
		///   bool AutoCADFileNative.openFile(char *filename);
		public unsafe bool OpenFile( string filename )
		{
			bool retValue;

			IntPtr unmanagedString = Marshal.StringToHGlobalUni(filename);
			retValue = CS_tmpMethods.AutoCADFileNative_openFile(m_AutoCADFileNative, (char*) unmanagedString.ToPointer());
			Marshal.FreeHGlobal( unmanagedString );
			return retValue;
		}

		/// Wrapper for native call:
		///   void AutoCADFileNative.closeFile();
		public unsafe void CloseFile()
		{
			CS_tmpMethods.AutoCADFileNative_closeFile(m_AutoCADFileNative);
		}

		/// Wrapper for native call:
		///   bool AutoCADFileNative.isOpen();
		public unsafe bool IsOpen()
		{
			bool retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_isOpen(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   void AutoCADFileNative.setEntityType( ACADEntityType val );
		public unsafe void SetEntityType( ACADEntityType val )
		{
			// The enum is sent as its integer value, so the numbering in ACADEntityType is part of
			// the native contract.
			CS_tmpMethods.AutoCADFileNative_setEntityType(m_AutoCADFileNative, (int) val);
		}

		/// Wrapper for native call:
		///   double AutoCADFileNative.getPointZ();
		public unsafe double GetPointZ()
		{
			double retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getPointZ(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   bool AutoCADFileNative.getIsBlockReference();
		public unsafe bool GetIsBlockReference()
		{
			bool retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getIsBlockReference(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   char *AutoCADFileNative.getLayerName();
		public unsafe string GetLayerName()
		{
			string retValue;

			retValue = this.ConvertACHARToString(CS_tmpMethods.AutoCADFileNative_getLayerName(m_AutoCADFileNative));
			return retValue;
		}

		/// Wrapper for native call:
		///   int AutoCADFileNative.getColorIndex();
		public unsafe int GetColorIndex()
		{
			int retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getColorIndex(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   char *AutoCADFileNative.getLinetypeName();
		public unsafe string GetLinetypeName()
		{
			string retValue;

			retValue = this.ConvertACHARToString(CS_tmpMethods.AutoCADFileNative_getLinetypeName(m_AutoCADFileNative));
			return retValue;
		}

		/// Wrapper for native call:
		///   double AutoCADFileNative.getThickness();
		public unsafe double GetThickness()
		{
			double retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getThickness(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   double AutoCADFileNative.getElevation();
		public unsafe double GetElevation()
		{
			double retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getElevation(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   char *AutoCADFileNative.getText();
		public unsafe string GetText()
		{
			string retValue;

			retValue = this.ConvertACHARToString(CS_tmpMethods.AutoCADFileNative_getText(m_AutoCADFileNative));
			return retValue;
		}

		/// Wrapper for native call:
		///   char *AutoCADFileNative.getHandle();
		public unsafe string GetHandle()
		{
			string retValue;

			retValue = this.ConvertACHARToString(CS_tmpMethods.AutoCADFileNative_getHandle(m_AutoCADFileNative));
			return retValue;
		}

		/// Wrapper for native call:
		///   int AutoCADFileNative.getPartCount();
		public unsafe int GetPartCount()
		{
			int retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getPartCount(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   double AutoCADFileNative.getTextHeight();
		public unsafe double GetTextHeight()
		{
			double retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getTextHeight(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   double AutoCADFileNative.getTextWidth();
		public unsafe double GetTextWidth()
		{
			double retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getTextWidth(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   double AutoCADFileNative.getRotation();
		public unsafe double GetRotation()
		{
			double retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getRotation(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   bool AutoCADFileNative.getTextIsMirroredInX();
		public unsafe bool GetTextIsMirroredInX()
		{
			bool retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getTextIsMirroredInX(m_AutoCADFileNative);
			return retValue;
		}

		/// Wrapper for native call:
		///   bool AutoCADFileNative.getTextIsMirroredInY();
		public unsafe bool GetTextIsMirroredInY()
		{
			bool retValue;

			retValue = CS_tmpMethods.AutoCADFileNative_getTextIsMirroredInY(m_AutoCADFileNative);
			return retValue;
		}

		//=================================================================
		//Pulled from the old hard-coded AutoCADLayer object

		/// <summary>
		/// Used to populate a list view with appropriately column widths.
		/// </summary>
		/// <returns>
		/// A List of the strings.
		/// </returns>
		public List<String> GetFieldNames()
		{
			List<String> returnValue = null;

			// A new list is built on each call, so callers may change it freely. The order of the
			// entries sets the column order.
			returnValue = new List<String>();
			returnValue.Add("Entity");
			returnValue.Add("Thickness");
			returnValue.Add("Handle");
			returnValue.Add("Linetype");
			returnValue.Add("Linewidth");
			returnValue.Add("Layer");
			returnValue.Add("Text");
			returnValue.Add("Style");
			returnValue.Add("Elevation");
			returnValue.Add("Color");

			return returnValue;
		}


		/// <summary>
		/// Gets the Type of the object that is in the selected index.
		/// </summary>
		/// <param name="fieldName">
		/// The name of the field.  Must be one of the strings from GetFieldNames().
		/// </param>
		/// <returns>
		/// A System.Type that is the .Net type that corresponds to what type the cell value for this property is/
		/// </returns>
		public Type GetFieldType( string fieldName )
		{
			Type returnValue;

			// Matching is exact and case-sensitive, and any name not in GetFieldNames gives null.
			if (fieldName == "Entity")
			{
				returnValue = typeof( System.String );
			}
			else if ( fieldName == "Elevation" )
			{
				returnValue = typeof( System.Double );
			}
			else if ( fieldName == "Thickness" )
			{
				returnValue = typeof( System.Double);
			}
			else if ( fieldName == "Handle" )
			{
				returnValue = typeof( System.String );
			}
			else if ( fieldName == "Linetype" )
			{
				returnValue = typeof( System.String );
			}
			else if ( fieldName == "Linewidth" )
			{
				returnValue = typeof( System.Double );
			}
			else if ( fieldName == "Layer" )
			{
				returnValue = typeof( System.String );
			}
			else if ( fieldName == "Text" )
			{
				returnValue = typeof( System.String );
			}
			else if ( fieldName == "Style" )
			{
				returnValue = typeof( System.String );
			}
			else if ( fieldName == "Color" )
			{
				returnValue = typeof( System.Int32 );
			}
			else
			{
				returnValue = null;
			}

			return returnValue;
		}

		/// <summary>
		/// Gets the value of the field by it's name.
		/// </summary>
		/// <param name="fieldName">
		/// The name of the field.  Must be one of the strings from GetFieldNames().
		/// </param>
		/// <returns>
		/// An object corresponding to the type from GetFieldType(>).
		/// </returns>
		public unsafe object GetFieldValue( string fieldName )
		{
			object returnValue;
			if (fieldName == "Entity")
			{
				// This returns the enum name as a string.
				returnValue = ((ACADEntityType)CS_tmpMethods.AutoCADFileNative_getEntityType(m_AutoCADFileNative)).ToString();
			}
			else if ( fieldName == "Elevation" )
			{
				returnValue = CS_tmpMethods.AutoCADFileNative_getElevation(m_AutoCADFileNative);
			}
			else if ( fieldName == "Thickness" )
			{
				returnValue = CS_tmpMethods.AutoCADFileNative_getThickness(m_AutoCADFileNative);
			}
			else if ( fieldName == "Handle" )
			{
				returnValue = GetHandle();
			}
			else if ( fieldName == "Linetype" )
			{
				// Linewidth returns the boxed double 0 without calling the native
				// side.
				returnValue = GetLinetypeName();
			}
			else if ( fieldName == "Linewidth" )
			{
				returnValue = 0.0;
			}
			else if ( fieldName == "Layer" )
			{
				returnValue = GetLayerName();
			}
			else if ( fieldName == "Text" )
			{
				returnValue = GetText();
			}
			else if ( fieldName == "Style" )
			{
				// Style is filled from the linetype name.
				returnValue = GetLinetypeName();
			}
			else if ( fieldName == "Color" )
			{
				returnValue = CS_tmpMethods.AutoCADFileNative_getColorIndex(m_AutoCADFileNative);
			}
			else
			{
				// An unknown name gives null, as in GetFieldType.
				returnValue = null;
			}

			return returnValue;
		}
		//===============================================
		///<summary>Determines the directory in which RealDWG is installed on the user's system (base of dir they are reqd to select)</summary>
		///<remarks>Reads the "Readme" value of the RealDWG uninstall entry from the registry and returns its directory.</remarks>
		public string GetRealDWGPath()
		{
			string installPath = null;
			string returnValue;

			installPath = string.Empty;


			if (ProcessLibrary.IsRunningAs64Bit)
			{
				// A 64-bit process reads the 32-bit registry view through Wow6432Node.
				// Registry.GetValue returns null when the key is missing, and the given default of
				// string.Empty when only the value is missing.
				installPath = (string)Registry.GetValue( @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{477F115E-D48E-4D9D-B839-2AF37CA2987B}\", @"Readme", string.Empty );
			}
			else
			{
				//Assume that we can use InstallShield Standalone version for now
				installPath = (string)Registry.GetValue( @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{477F115E-D48E-4D9D-B839-2AF37CA2987B}\", @"Readme", string.Empty );
			}

			// Both a missing key and a missing value are reported to the caller as an empty
			// string.
			if (installPath == null || installPath == String.Empty)
			{
				returnValue = String.Empty;
			}
			else
			{
				// Only the folder part of the Readme path is returned. For example,
				// C:\Lib\readme.txt gives C:\Lib.
				String tempDirectory = Path.GetDirectoryName(installPath);
				returnValue = tempDirectory;

			}

			return returnValue;
		}

		public unsafe int PointCount
		{
			get
			{
				int returnValue;

				// Each read goes to the native side, and nothing is cached here.
				returnValue = CS_tmpMethods.AutoCADFileNative_getPointCount(m_AutoCADFileNative);
				return returnValue;
			}
		}
		public unsafe int LineCount
		{
			get
			{
				int returnValue;

				returnValue = CS_tmpMethods.AutoCADFileNative_getLineCount(m_AutoCADFileNative);
				return returnValue;
			}
		}

		public unsafe int PolygonCount
		{
			get
			{
				int returnValue;

				returnValue = CS_tmpMethods.AutoCADFileNative_getPolygonCount(m_AutoCADFileNative);
				return returnValue;
			}
		}


		public unsafe int AnnotationCount
		{
			get
			{
				int returnValue;

				returnValue = CS_tmpMethods.AutoCADFileNative_getAnnotationCount(m_AutoCADFileNative);
				return returnValue;
			}
		}


		public unsafe bool TreatClosedPolylinesAsPolygons
		{
			get
			{
				bool returnValue;

				returnValue = CS_tmpMethods.AutoCADFileNative_getTreatClosedPolylinesAsPolygons(m_AutoCADFileNative);
				return returnValue;
			}
			set
			{
				// The flag is stored only on the native side. The getter reads it back from there.
				CS_tmpMethods.AutoCADFileNative_setTreatClosedPolylinesAsPolygons(m_AutoCADFileNative, value);
			}
		}

		public unsafe GeometryRectangle Extent
		{
			get
			{
				GeometryRectangle returnValue;

				double minX = CS_tmpMethods.AutoCADFileNative_getExtentMinX(m_AutoCADFileNative);
				double minY, maxX, maxY;

				maxY = CS_tmpMethods.AutoCADFileNative_getExtentMaxY(m_AutoCADFileNative);
				maxX = CS_tmpMethods.AutoCADFileNative_getExtentMaxX(m_AutoCADFileNative); 
				minY = CS_tmpMethods.AutoCADFileNative_getExtentMinY(m_AutoCADFileNative);

				
	            // The last two arguments are spans, not the max corner. With minX 10 and maxX 25
	            // the third argument is 15.
	            returnValue = new GeometryRectangle(minX, minY, maxX - minX, maxY - minY);

				return returnValue;
			}


		}

		private unsafe string ConvertACHARToString(char* cValue)
		{
			string returnValue;
			string tempString = null;
			if (cValue == null)
			{
				returnValue = string.Empty;
			}
			else
			{
				tempString = new string(cValue);

				// The native buffer is released only after new string has copied it up to the
				// first null character. Swapping these two lines would read freed memory. Every
				// string getter goes through here, so each native buffer is released exactly once,
				// and a null pointer gives an empty string with no release.
				CS_tmpMethods.AutoCADFileNative_releaseACHARMemory(m_AutoCADFileNative, cValue);

				returnValue = tempString;
			}

			return returnValue;
		}
	}
}
