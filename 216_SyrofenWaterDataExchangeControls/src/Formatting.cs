namespace Syrofen.Water.DataExchange.Controls
{
   /// <summary>
   /// Text output format settings object. Contains the needed settings
   /// to format Controls data files for checkpoint.
   /// </summary>
   public class DefaultFormatSettings : IFormatSettings
   {
      #region IFormatSettings Members

      /// <summary>
      /// File format enumeration
      /// </summary>
      public FileFormat FileFormat
      {
         // Space-separated layout for the default text format.
         get { return FileFormat.Default; }
      }

      /// <summary>
      /// File format token separator.
      /// </summary>
      public char TokenSeparator
      {
         get { return ' '; }
      }

      /// <summary>
      /// Formatted file comment column.
      /// </summary>
      public int CommentColumn
      {
         // Comments start at column 80 and nested lines indent by two.
         get { return 80; }
      }

      /// <summary>
      /// Formatted file indentatation.
      /// </summary>
      public int Indentation
      {
         get { return 2; }
      }

      /// <summary>
      /// Omit ANDs in actions.
      /// </summary>
      public bool OmitANDInActions
      {
         get { return false; }
      }

      #endregion
   }

   /// <summary>
   /// Tab delimited output format settings object. Contains the needed 
   /// settings to format Controls data files as tabs.
   /// </summary>
   public class TabDelimitedFormatSettings : IFormatSettings
   {

      #region IFormatSettings Members

      /// <summary>
      /// File format enumeration
      /// </summary>
      public FileFormat FileFormat
      {
         get { return FileFormat.TabDelimited; }
      }

      /// <summary>
      /// File format token separator.
      /// </summary>
      public char TokenSeparator
      {
         get { return '\t'; }
      }

      /// <summary>
      /// Formatted file comment column.
      /// </summary>
      public int CommentColumn
      {
         // Tab-delimited output puts comments in column 9 and uses no indentation.
         get { return 9; }
      }

      /// <summary>
      /// Formatted file indentatation.
      /// </summary>
      public int Indentation
      {
         get { return 0; }
      }

      /// <summary>
      /// Omit ANDs in actions.
      /// </summary>
      public bool OmitANDInActions
      {
         get { return false; }
      }

      #endregion
   }
}
