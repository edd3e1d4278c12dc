namespace Syrofen.ModelBuilder.Support 
{
  #region References

  using System;
  using System.Text;
  using System.Data;
  using System.IO;
  using System.Globalization;
  using System.Security.Cryptography;

  using Syrofen.Support.Support;

  #endregion

  /// <summary>
  /// Support Routines for other classes.
  /// </summary>
  public class SupportLibrary
  {
    #region Fields

    private static bool m_TreatFieldAsCaseInsensitive;

    #endregion

    #region Constructors

    /// <summary>
    /// Class is Static
    /// </summary>
    private SupportLibrary()
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Create a DataTable with the correct Locale. This is useful for .NET 4.0 and above.
    /// </summary>
    public static DataTable NewDataTable()
    {
        // The invariant locale makes sorting, filtering and expression parsing in the table
        // independent of the calling thread's culture.
        var dt = new DataTable();

        // there is a known .NET bug where DataTable obtains the CultureInfo from the thread
        // handling the access to DataTable. We will force it to read using the invariant one.
        dt.Locale = CultureInfo.InvariantCulture;

        return dt;
    }

    /// <summary>
    /// Create a DataTable with the correct Locale. This is useful for .NET 4.0 and above.
    /// </summary>
    /// <param name="tableName">name of the table</param>
    public static DataTable NewDataTable(string tableName)
    {
        var dt = new DataTable(tableName);
        dt.Locale = CultureInfo.InvariantCulture;
        return dt;
    }
    /// <summary>
    /// Performs an SHA256 hash on the supplied string.
    /// </summary>
    /// <param name="original">string to be hashed</param>
    /// <returns>a hexadecimal string representing the hash value</returns>
    public static string GetSha256Hash( string original )
    {
      //create hash
  		SHA256Managed sha256hasher = new SHA256Managed();

			//String builder that will hold the hashed result
			StringBuilder sb = new StringBuilder();

			//compute the hash
			byte[] hashValue = sha256hasher.ComputeHash(Encoding.UTF8.GetBytes(original), 0, Encoding.UTF8.GetByteCount(original));

			//Convert hash to hexadecimal
			foreach (byte b in hashValue)
      {
				// Each byte becomes two lowercase hex digits, so the result is always 64
				// characters.
				sb.Append(b.ToString("x2"));
      }

      return sb.ToString();
    }

    /// <summary>
    /// Delete a directory and its subdirectories, ignoring any exceptions.
    /// </summary>
    /// <param name="directory">directory to delete</param>
    public static void DeleteDirectoryQuietly(string directory)
    {
      if (Directory.Exists(directory))
      {
        // Delete failures such as locked files or missing permissions are swallowed, so the
        // directory may still exist afterwards.
        try
        {
          Directory.Delete(directory, true);
        }
        catch
        {
          //Do nothing
        }
      }
    }

    /// <summary>
    /// Find the first row in table that has the selectByField value of akeyValue and the selectByField is unique.
    /// </summary>		
    /// <returns>null on error, otherwise *aindex contains the index of 
    /// the row then return the DataRow</returns>
    public static DataRow FindRowWithKeyValue(DataTable newTable, object akeyValue, string keyField, out int currentIndex)
    {
      for (int index = 0; index < newTable.Rows.Count; index++)
      {
        DataRow row = newTable.Rows[index];

        //The typecode will check if it is null
        if (DataRowState.Deleted != row.RowState && akeyValue.Equals(row[keyField]))
        {
          currentIndex = index;
          return row;
        }
      }

      // Zero is also a valid index, so a caller must check for a null row rather than the index.
      currentIndex = 0;
      return null;
    }

    /// <summary>
    /// Returns true if the geometry points are not in the same order.
    /// </summary>
    /// <param name="geometry1">first geometry</param>
    /// <param name="geometry2">second geometry</param>
    public static bool IsGeometryDifferent(GeometryPoint[] geometry1, GeometryPoint[] geometry2)
    {
      // Null arrays, or arrays of different lengths, always count as different, even if both are
      // null.
      bool isDifferent = true;

      // Only do a super long comparison if the number of vertices match.
      if (null != geometry1 && null != geometry2 && geometry1.Length == geometry2.Length)
      {
        isDifferent = false;
        // Perform a super long complex comparison. Order has to match.
        for (int i = 0; i < geometry1.Length; i++)
        {
          // Points are compared position by position with the 1E-07 tolerance, so the same
          // vertices in a different order count as different.
          if (0 != ComparerBuilder.GeometryPointFieldDataTypeComparer.StaticCompare(geometry1[i], geometry2[i]))
          {
            isDifferent = true;
            break;
          }
        }
      }
      return isDifferent;
    }

    /// <summary>
    /// Returns true if the geometry points are not in the same order.
    /// </summary>
    /// <param name="geometry1">first geometry</param>
    /// <param name="geometry2">second geometry</param>
    public static bool IsGeometryDifferent(GeometryPoint[][] geometry1, GeometryPoint[][] geometry2)
    {
      bool isDifferent = true;

      // Only do a super long comparison if the number of parts match.
      if (null != geometry1 && null != geometry2 && geometry1.GetLength(0) == geometry2.GetLength(0))
      {
        isDifferent = false;
        // Perform a super long complex comparison. Order has to match.
        for (int i = 0; i < geometry1.GetLength(0); i++)
        {
          if (IsGeometryDifferent(geometry1[i], geometry2[i]))
          {
            isDifferent = true;
            break;
          }
        }
      }
      return isDifferent;
    }

    /// <summary>
    /// Given the fieldname, create the correct fieldname for this system.
    /// </summary>
    /// <param name="fieldname">field name</param>
    /// <returns>returns a correctly cased fieldname (if not case sensitive)</returns>
    public static string FieldnameAsCaseInsensitive(string fieldname)
    {
      if (TreatFieldsAsCaseInsensitive)
      {
        // Upper-casing uses the invariant culture so that field names are the same under every UI
        // culture.
        return fieldname.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
      }
    
      //return the originating fieldname, de la maison
      return fieldname;
    }

    /// <summary>
    /// Replace the invalid filename chars.
    /// </summary>
    /// <param name="filename">file name</param>
    /// <param name="replacement">text put in place of each invalid char</param>
    public static string ReplaceInvalidFilenameChars(string filename, string replacement)
    {
      // Each invalid character is replaced one by one, so two invalid characters in a row produce
      // two replacements.
      return string.Join(replacement, filename.Split(System.IO.Path.GetInvalidFileNameChars()));
    }

    #endregion

    /// <summary>
    /// When set to true, all field names will be uppered no matter the original case. When set
    /// to false, do nothing.
    /// </summary>
    public static bool TreatFieldsAsCaseInsensitive
    {
      get
      {
        return m_TreatFieldAsCaseInsensitive;
      }
      set
      {
        m_TreatFieldAsCaseInsensitive = value;
      }
    }
  }
}
