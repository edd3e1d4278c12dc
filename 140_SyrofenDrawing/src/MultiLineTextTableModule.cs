/*
 * Keeps a growable array of text drawing-object table modules and sends each removal, restore,
 * scale, rotation and property change to every module in turn. The array starts with exactly one
 * module. Modules are added or removed only at the end, and each new module copies its font info,
 * device context handle and text options from module 0. SetTo fills the modules by index, adding
 * modules first when it is given more id arrays than there are modules. Storage writes the module
 * count followed by each module, and Read rebuilds the whole array from that layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
   public class MultiLineTextTableModule : IStorageAtom, INamable, IDisposable
   {
      #region Constructors

      public MultiLineTextTableModule( IFontInfo fontInfo, IntPtr hdc, ITextOptionsQuery textOptionsQuery )
      {
         m_FontInfo = fontInfo;
         m_hdc = hdc;
         m_textOptionsQuery = textOptionsQuery;

         // Starting with one module lets the property getters read index 0 right after
         // construction.
         m_TextTableModules = new TextDrawingObjectTableModule[ 1 ];
         m_TextTableModules[ 0 ] = new TextDrawingObjectTableModule( fontInfo, hdc, textOptionsQuery );
      }

      #endregion Constructors

      #region IDisposable implementation

      /// <summary>
      /// The array is replaced with an empty one, so later loops visit nothing and a second call
      /// disposes nothing.
      /// </summary>
      public void Dispose()
      {
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].Dispose();
         }

         m_TextTableModules = new TextDrawingObjectTableModule[ 0 ];
      }

      #endregion

      #region Public methods

      /// <summary>
      /// Clears the drawing objects of every module, not just one.
      /// </summary>
      public void RemoveAllAnnotation()
      {
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].RemoveAllDrawingObjects();
         }
      }

      /// <summary>
      /// The same id goes to every module, so the caller does not need to know which module holds
      /// it.
      /// </summary>
      public void RemoveDrawingObject( int id )
      {
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].RemoveDrawingObject( id );
         }
      }

      public void RemoveDrawingObjects( int[] ids )
      {
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].RemoveDrawingObjects( ids );
         }
      }

      public void RestoreDrawingObject( int id )
      {
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].RestoreDrawingObject( id );
         }
      }

      public void ClearRestorableDrawingObjectData()
      {
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].ClearRestorableDrawingObjectData();
         }
      }

      public void SetAllScalesTo( GeometryPoint initialScale )
      {
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].SetAllScalesTo( initialScale );
         }
      }

      public void SetAllRotationsTo( double rotation )
      {
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].SetAllRotationsTo( rotation );
         }
      }

      /// <summary>
      /// Wraps each array as a one-element jagged array, so only module 0 is set and any other
      /// modules keep their content.
      /// </summary>
      public void SetTo( int[] ids, int[] lengths, char[] characters )
      {
         SetTo( new int[][] { ids }, new int[][] { lengths }, new char[][] { characters } );
      }

      /// <summary>
      /// Settings are read from module 0 before the array is replaced. With 2 modules, a new array
      /// of length 3 is made, the old two are copied in, and index 2 gets the new module.
      /// </summary>
      public void AddNewTableModule()
      {
         IFontInfo fontInfo = m_TextTableModules[ 0 ].FontInfo;
         IntPtr hdc = m_TextTableModules[ 0 ].Hdc;
         ITextOptionsQuery textOptionsQuery =  m_TextTableModules[ 0 ].TextOptionsQuery;

         TextDrawingObjectTableModule[] newTextTableModules = new TextDrawingObjectTableModule[ m_TextTableModules.Length + 1 ];
         m_TextTableModules.CopyTo( newTextTableModules, 0 );
         m_TextTableModules = newTextTableModules;

         m_TextTableModules[ m_TextTableModules.Length-1 ] = new TextDrawingObjectTableModule( FontInfo, hdc, textOptionsQuery );
      }

      /// <summary>
      /// A count of zero or less adds nothing.
      /// </summary>
      public void AddNewTableModules( int count )
      {
         for ( int i = 0; i < count; i++ )
         {
            AddNewTableModule();
         }
      }

      /// <summary>
      /// Returns at once on an empty array. With 3 modules, index 2 is disposed and only indexes 0
      /// and 1 are copied into the shorter array.
      /// </summary>
      public void DeleteTableModuleFromEnd()
      {
         if ( NumberOfTableModules <= 0 )
         {
            return;
         }

         m_TextTableModules[ m_TextTableModules.Length - 1 ].Dispose();
         TextDrawingObjectTableModule[] newTextTableModules = new TextDrawingObjectTableModule[ m_TextTableModules.Length - 1 ];
         Array.Copy( m_TextTableModules, 0, newTextTableModules, 0, newTextTableModules.Length );
         m_TextTableModules = newTextTableModules;
      }

      /// <summary>
      /// The count is clamped to the current number of modules, and a negative count runs no
      /// iterations.
      /// </summary>
      public void DeleteTableModulesFromEnd(int count)
      {
         if ( count > NumberOfTableModules )
         {
            count = NumberOfTableModules;
         }

         for ( int i = 0; i < count; i++ )
         {
            DeleteTableModuleFromEnd();
         }
      }

      #endregion Public methods

      #region Properties

      public int NumberOfTableModules
      {
         get
         {
            return m_TextTableModules.Length;
         }
      }

      /// <summary>
      /// The getter reads module 0, while the setter writes every module, so all modules agree
      /// after a set.
      /// </summary>
      public IFontInfo FontInfo
      {
         get
         {
            return m_TextTableModules[ 0 ].FontInfo;
         }
         set
         {
            for ( int i = 0; i < m_TextTableModules.Length; i++ )
            {
               m_TextTableModules[ i ].FontInfo = value;
            }
         }
      }

      /// <summary>
      /// Like FontInfo, this reads from module 0 and writes to every module.
      /// </summary>
      public IntPtr Hdc
      {
         get
         {
            return m_TextTableModules[ 0 ].Hdc;
         }
         set
         {
            for ( int i = 0; i < m_TextTableModules.Length; i++ )
            {
               m_TextTableModules[ i ].Hdc = value;
            }
         }
      }

      /// <summary>
      /// Like FontInfo, this reads from module 0 and writes to every module.
      /// </summary>
      public ITextOptionsQuery TextOptionsQuery
      {
         get
         {
            return m_TextTableModules[ 0 ].TextOptionsQuery;
         }
         set
         {
            for ( int i = 0; i < m_TextTableModules.Length; i++ )
            {
               m_TextTableModules[ i ].TextOptionsQuery = value;
            }
         }
      }

      public string Name
      {
         get
         {
            return "MultiLineTextTableModule";
         }
      }

      #endregion Properties

      #region IStorageAtom implementation

      /// <summary>
      /// A negative count throws InvalidDataException. The new modules are built from the values
      /// passed to the constructor, not the current property values. The old modules are disposed
      /// only after every new module has been read, so a read that throws leaves the old array in
      /// place.
      /// </summary>
      public void Read( IStorageReadStream astream, int aiVersion )
      {
         IStorageBinaryReadStream binaryStream = astream as IStorageBinaryReadStream;

         int numberOfTextTableModules = binaryStream.ReadInt();
         if ( numberOfTextTableModules < 0 )
         {
            throw new InvalidDataException( "Invalid number of text table modules." );
         }

         List<TextDrawingObjectTableModule> textTableModules = new List<TextDrawingObjectTableModule>();
         for ( int i = 0; i < numberOfTextTableModules; i++ )
         {
            TextDrawingObjectTableModule textTableModule = new TextDrawingObjectTableModule( m_FontInfo, m_hdc, m_textOptionsQuery );
            textTableModule.Read( astream, aiVersion );
            textTableModules.Add( textTableModule );
         }
         Dispose();
         m_TextTableModules = textTableModules.ToArray();
      }

      /// <summary>
      /// The layout is an int count followed by each module's own data in index order, which is the
      /// order Read expects.
      /// </summary>
      public void Write( IStorageWriteStream astream )
      {
         IStorageBinaryWriteStream binaryStream = astream as IStorageBinaryWriteStream;

         binaryStream.Write( m_TextTableModules.Length );
         for ( int i = 0; i < m_TextTableModules.Length; i++ )
         {
            m_TextTableModules[ i ].Write( astream );
         }
      }

      #endregion IStorage implementation

      #region Protected, Internal methods and properties

      /// <summary>
      /// Returns the live array, so changes made through it affect this object.
      /// </summary>
      internal TextDrawingObjectTableModule[] TextTableModules
      {
         get
         {
            return m_TextTableModules;
         }
      }


      #endregion Protected, Internal methods and properties

      #region Private methods

      /// <summary>
      /// The loop adds modules until there are at least ids.Length of them. The lengths and
      /// characters arrays need at least as many entries as ids, and modules past ids.Length are
      /// left unchanged.
      /// </summary>
      private void SetTo( int[][] ids, int[][] lengths, char[][] characters )
      {
         // make sure we have enough table models
         while ( ids.Length > m_TextTableModules.Length )
         {
            AddNewTableModule();
         }

         for ( int i = 0; i < ids.Length; i++ )
         {
            // Only the ids, lengths and characters are supplied, and every other argument is
            // passed as null.
            m_TextTableModules[ i ].SetTo( ids[ i ], null, null, lengths[ i ], null, characters[ i ], null, null, null, null );
         }
      }

      #endregion Private methods

      #region Private Members

      private TextDrawingObjectTableModule[] m_TextTableModules;
      /// <summary>
      /// These three fields are set only by the constructor, and only Read uses them to build
      /// modules.
      /// </summary>
      private IFontInfo m_FontInfo;
      private IntPtr m_hdc;
      private ITextOptionsQuery m_textOptionsQuery;

      #endregion Private Members
   }
}
