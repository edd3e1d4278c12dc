namespace Syrofen.ProjectWiseFacade
{
   using System;
   using System.Collections;


   /// <summary>
   /// Holds the settings for a save dialog. Extensions and ExtensionDescriptions are parallel lists
   /// filled by AddFileExtension, so the same index pairs an extension with its description.
   /// </summary>
   public class SaveSupportClass
   {
      /// <summary>
      /// This constructor provides derived classes of this one to work with a
      /// {@link IClientProjectCallback} to provide additional Save functionality
      /// for their particular application and needs.
      /// </summary>
      /// <param name="saveDelegate">
      /// The user-supplied delegate
      /// </param>
      /// <param name="param">
      /// The user-supplied parameter
      /// </param>
      /// <param name="filename">
      /// The default filename to display in the Save dialog
      /// </param>
      public SaveSupportClass( SaveDelegate saveDelegate, object param, string filename )
      {
         m_Delegate                   = saveDelegate;
         m_Param                      = param;
         m_Filename                   = filename;
         // A null value marks that no type has been chosen yet. The first AddFileExtension call
         // then takes it as the active extension.
         m_ActiveFileExtension        = null;     // default File type
         m_AllowedFileExtensions      = new ArrayList();
         m_AllowedFileExtensionDescriptions = new ArrayList();
         m_ApplicationId              = 0;
      }

      /// <summary>
      /// Adds a file type extension to the list of acceptable types for the
      /// save operation.
      /// </summary>
      /// <param name="extension">
      /// The extension to add.
      /// </param>
      /// <param name="description">
      /// A user-friendly description describing the file type.
      /// </param>
      public void AddFileExtension( string extension, string description )
      {
         // Both lists must grow together to keep indexes paired, so adding to Extensions directly
         // breaks the pairing.
         m_AllowedFileExtensions.Add( extension );
         m_AllowedFileExtensionDescriptions.Add( description );

         if( m_ActiveFileExtension == null )
         {
            m_ActiveFileExtension = extension;
         }
      }

      /// <summary>
      /// Convenience method to get a Description based on a specific file
      /// extension that has been added to this SaveSupportClass
      /// </summary>
      /// <param name="extension">
      /// The file type extension to retrieve the description for.
      /// </param>
      /// <returns>
      /// The description for the given extension..
      /// </returns>
      public string GetDescriptionForExtension( string extension )
      {
         for( int i = 0; i < m_AllowedFileExtensions.Count; i++ )
         {
            // This is a suffix match, so "g" would match ".dwg". The first extension added that
            // matches wins.
            if( ((string)m_AllowedFileExtensions[i]).EndsWith( extension ) )
            {
               return( (string)m_AllowedFileExtensionDescriptions[i] );
            }
         }
         // An empty string means no stored extension ends with the one given.
         return( string.Empty );
      }


      /// <summary>
      /// The {@link SaveDelegate} for the user's application
      /// </summary>
      public SaveDelegate Delegate
      {
         get
         {
            return( m_Delegate );
         }
      }

      /// <summary>
      /// The user-supplied parameter to pass back through the {@link SaveDelegate}.
      /// </summary>
      public object ClientParameter
      {
         get
         {
            return( m_Param );
         }
      }

      /// <summary>
      /// The filename.  For Save and SaveAs operations, the user is given a chance
      /// to change the default name.  The filename property of this class reflects any
      /// changes the user may have made.
      /// </summary>
      public string Filename
      {
         set
         {
            m_Filename = value;
         }
         get
         {
            return( m_Filename );
         }
      }

      /// <summary>
      /// The current file type extension that the user has selected to use before
      /// invoking the Save operation.
      /// </summary>
      public string Extension
      {
         get
         {
            return( m_ActiveFileExtension );
         }
      }

      /// <summary>
      /// An integer value supplied to the Document Properties Dialog which handles the
      /// display of any user-supplied workspace/project information used to populate
      /// the default folder and metadata this dialog provides.
      /// </summary>
      public int ApplicationId
      {
         set
         {
            m_ApplicationId = value;
         }
         get
         {
            return( m_ApplicationId );
         }
      }

      /// <summary>
      /// The Collection of file type extensions that have been added to this instance
      /// of SupportClass (see the {@link AddFileExtension} method for more information)
      /// </summary>
      public ArrayList Extensions
      {
         get
         {
            // Returns the live list, not a copy.
            return( m_AllowedFileExtensions );
         }
      }

      /// <summary>
      /// The Collection of descriptions corresponding to the index of
      /// the Extensions Collection (see the {@link AddFileExtension} method for more
      /// information)
      /// </summary>
      public ArrayList ExtensionDescriptions
      {
         get
         {
            return( m_AllowedFileExtensionDescriptions );
         }
      }

      /// <summary>
      /// Convience method to explicitly set the active extension.
      /// </summary>
      public string ActiveExtension
      {
         set
         {
            // The value is not checked against the allowed extensions, so any string can be set.
            m_ActiveFileExtension = value;
         }
      }

      SaveDelegate        m_Delegate;
      object              m_Param;
      string              m_Filename;
      string              m_ActiveFileExtension;
      int                 m_ApplicationId;
      ArrayList           m_AllowedFileExtensions;
      ArrayList           m_AllowedFileExtensionDescriptions;
   }
}
