using System;
using System.Collections;

namespace Syrofen.ProjectWiseFacade
{
   /// <summary>
   /// Parses a file extension and description filter (e.g. Local Files Only|*.lfo|All Files|*.*)
   /// like a Microsoft System.Windows.Forms.FileDialog into extensions and descriptions.
   /// </summary>
   /// <remarks>
   /// <p>Enables us to process additional Filter options in the System.Windows.Forms.FileDialog
   /// since we can not simply override and update this member.</p>
   /// </remarks>
   public class FileFilterParser
   {
      #region Constructors

      /// <summary>
      /// Both lists start empty, so a wrapper with no filter set reports no extensions.
      /// </summary>
      public FileFilterParser()
      {
         m_FileExtensionList = new ArrayList();
         m_FileExtensionDescriptionList = new ArrayList();
      }

      #endregion Constructors

      #region Properties

      /// <summary>
      /// Runs parallel to FileExtensionDescriptionList: the entry at index i describes the
      /// extension at index i.
      /// </summary>
      public ArrayList FileExtensionList
      {
         get{return m_FileExtensionList;}
      }

      public ArrayList FileExtensionDescriptionList
      {
         get{return m_FileExtensionDescriptionList;}
      }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Reads a filter of description|extensions pairs into the two lists, replacing what they held.
      /// </summary>
      /// <param name="filter">Filter as a System.Windows.Forms.FileDialog takes it</param>
      public void ExtractFileExtensionsAndDescriptions(String filter)
      {
         m_FileExtensionList.Clear();
         m_FileExtensionDescriptionList.Clear();
         if(filter == null)
         {
            return;
         }

         String[] parts = filter.Split('|');
         for(int counter = 0; counter + 1 < parts.Length; counter += 2)
         {
            SplitMultiExtensionType(parts[counter + 1], parts[counter]);
         }
      }

      #endregion Methods

      #region Private Methods

      /// <summary>
      /// Split string of semi-colon-separated extensions
      /// </summary>
      /// <param name="list">string of semi-colon-separated extensions</param>
      /// <param name="description">description to add to the FileExtensionDescriptionList</param>
      private void SplitMultiExtensionType(String list, String description)
      {
         String[] items = null;

         char[] tokens = ";".ToCharArray();
         items = list.Split(tokens);

         // Empty items from doubled or trailing semicolons are skipped. An extension already seen
         // keeps its first description, so later filter entries cannot relabel it.
         for(int counter = 0; counter < items.Length; ++counter)
         {
            if((items[counter] != string.Empty) &&
               (!m_FileExtensionList.Contains(items[counter])))
            {
               m_FileExtensionList.Add(items[counter]);
               // Added in step with the extension so the two lists keep equal length and matching
               // indexes.
               m_FileExtensionDescriptionList.Add(description);
            }
         }
      }

      #endregion Private Methods

      #region Member Variables

      private ArrayList m_FileExtensionList;
      private ArrayList m_FileExtensionDescriptionList;

      #endregion Member Variables
   }
}
