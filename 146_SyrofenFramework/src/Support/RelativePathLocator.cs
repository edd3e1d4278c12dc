/*
 * Converts file paths between absolute and relative forms, measured from the directory that
 * contains a base path. RelativePath finds the shared folder prefix, comparing case-insensitively
 * and treating '/' and the platform separator as equal. It then adds one ".." for each base folder
 * left over and appends the rest of the file path. AbsolutePath joins a relative path to the base
 * directory and lets Path.GetFullPath collapse the ".." segments.
 */
using System;
using System.IO;
using System.Globalization;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Support
{
public class RelativePathLocator
{
	public static string RelativePath( string asAbsoluteFilePath, string asBasePath )
	{
		if ( StringLibrary.IsBlank( asAbsoluteFilePath ) )
		{
			return null;
		}

		// asBasePath is treated as a file, so its last segment is dropped.
		string lsBasePathDirectory = Path.GetDirectoryName( asBasePath );
		lsBasePathDirectory = TrimTrailingDirectorySeparator( lsBasePathDirectory );
		int liFirstDifference = FirstFolderDifference( asAbsoluteFilePath, lsBasePathDirectory );
		// With no common root, no relative path exists, so the file path is returned as given.
		if ( liFirstDifference == 0 && lsBasePathDirectory.Length > 0 &&
			!( IsDirectorySeparator( asAbsoluteFilePath[ 0 ] ) && IsDirectorySeparator( lsBasePathDirectory[ 0 ] ) ) )
		{
			return asAbsoluteFilePath;
		}

		string lsRemainingPathBase;
		lsRemainingPathBase = lsBasePathDirectory.Substring( liFirstDifference );
		String lsRemainingPathEvent = asAbsoluteFilePath.Substring( liFirstDifference );

		// Example: file "C:\a\b\f.txt" with base directory "C:\a\c". The common prefix ends at
		// index 4, which leaves "\c" and "\b\f.txt". That gives ".." + "\b\f.txt", which is
		// "..\b\f.txt".
		string lsRelativePath = Parents( lsRemainingPathBase ) + lsRemainingPathEvent;
		// For a file directly in the base directory, such as "C:\a\f.txt" against "C:\a", the
		// result starts as "\f.txt". Dropping the leading separator leaves "f.txt".
		if ( IsDirectorySeparator( lsRelativePath[ 0 ] ) )
		{
			lsRelativePath = lsRelativePath.Remove( 0, 1 );
		}

		return lsRelativePath;
	}

	public static string AbsolutePath( string asRelativeFilePath, string asBasePath )
	{
		if ( StringLibrary.IsBlank( asRelativeFilePath ) )
		{
			return null;
		}

		// Example: base "C:\a\c\p.prj" with "..\b\f.txt" resolves to "C:\a\b\f.txt".
		String lsBasePathDirectory = Path.GetDirectoryName( asBasePath );
		String lsFilePath = lsBasePathDirectory + Path.DirectorySeparatorChar + asRelativeFilePath;
		String lsAbsolutePath = Path.GetFullPath( lsFilePath );

		return lsAbsolutePath;
	}

	public static bool ArePathsRelative(string asAbsolutePath1, string asAbsolutePath2)
	{
		return Syrofen.Support.Win32Api.ShlwapiDll.PathIsSameRoot(asAbsolutePath1, asAbsolutePath2);
	}


	#region disgusting implimentation
	/// <summary>
	/// Returns the index of the separator that closes the shared folder prefix, backing off any
	/// partly matched folder name. For "C:\hello\x" against "C:\help", the first mismatch is at 6,
	/// and the index backs off to 2.
	/// </summary>
	private static int FirstFolderDifference( string as1, string as2 )
	{
		int i= 0;
		for ( ; i < as1.Length; i++ )
		{
			if ( !( i < as2.Length && CompareFolderChars( as1[i], as2[i] ) ) )
			{
				break;
			}
		}

		//Only move backwards until we find the previous directory separator.
		while ( i > 0 && ( i >= as1.Length || !IsDirectorySeparator( as1[i] ) ) )
		{
			i--;
		}

		return i;
	}

	/// <summary>
	/// Adds one ".." for each separator in the leftover base. Because the leftover begins with a
	/// separator, "\c\d" gives "..\..".
	/// </summary>
	private static string Parents(String astring)
	{
		String oReturn = string.Empty;

		for (int i = 0; i < astring.Length; i++)
		{
			if (IsDirectorySeparator(astring[i]))
			{
				oReturn += "..\\";
			}
		}

		oReturn = TrimTrailingDirectorySeparator(oReturn);
		return oReturn;
	}

	private static bool CompareFolderChars( char ac1, char ac2 )
	{
		bool lbDifference = false;

		if ( char.ToUpper( ac1, CultureInfo.CurrentCulture ) == char.ToUpper( ac2, CultureInfo.CurrentCulture ) )
		{
			lbDifference = true;
		}
		else if ( IsDirectorySeparator( ac1 ) && IsDirectorySeparator( ac2 ) )
		{
			// this prevents one folder from being a ('contained') left subset of another
			// for example c:\hellopast\dir2 would be calculated as a subset of c:\hello\dir2
			lbDifference = true;
		}

		return lbDifference;
	}

	private static bool IsDirectorySeparator( char ac )
	{
		return ac == Path.DirectorySeparatorChar || ac == '/';
	}


	/// <summary>
	/// Removes at most one trailing separator.
	/// </summary>
	private static string TrimTrailingDirectorySeparator( string path )
	{
		if ( path != null && path.Length > 0 && IsDirectorySeparator( path[ path.Length - 1 ] ) )
		{
			path = path.Remove( path.Length - 1, 1 );
		}

		return path;
	}
	#endregion
}
}
