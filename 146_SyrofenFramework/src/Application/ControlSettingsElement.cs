/*
 * Holds a named control's position and size and stores them in a binary stream; an unset element
 * sits at 6,6 with a 100 by 100 size.
 */
namespace Syrofen.Framework.Application
{
   using Syrofen.Support.Storage;

   public class ControlSettingsElement
   {

      private string m_stringName = string.Empty;

      private int m_intLeft = 6;

      private int m_intTop = 6;

      private int m_intWidth = 100;

      private int m_intHeight = 100;

      public ControlSettingsElement()
      {}

      public ControlSettingsElement(string name, int left, int top, int width, int height)
      {
         m_stringName = name;
         m_intLeft    = left;
         m_intTop     = top;
         m_intWidth   = width;
         m_intHeight  = height;
      }


      /// <summary>
      /// Field order must match Read exactly: name, left, top, width, height. The cast requires a
      /// binary stream.
      /// </summary>
      public void Write(IStorageWriteStream astream)
      {
         IStorageBinaryWriteStream writeStream = (IStorageBinaryWriteStream)astream;
         writeStream.Write(Name);
         writeStream.Write(Left);
         writeStream.Write(Top);
         writeStream.Write(Width);
         writeStream.Write(Height);
      }


      /// <summary>
      /// Reads the fields in the order Write wrote them. aiVersion is not consulted, so any change
      /// to the format needs matching edits in both methods.
      /// </summary>
      public void Read(IStorageReadStream astream, int aiVersion)
      {
         IStorageBinaryReadStream readStream = (IStorageBinaryReadStream)astream;
         // Assigned to the field because Name has no setter; after construction only Read can
         // change it.
         m_stringName = readStream.ReadString();
         Left         = readStream.ReadInt();
         Top          = readStream.ReadInt();
         Width        = readStream.ReadInt();
         Height       = readStream.ReadInt();
      }


      #region PROPERTIES

      public string Name
      {
         get{return m_stringName;}
      }


      public int Left
      {
         get{return m_intLeft;}

         set{m_intLeft = value;}

      }


      public int Top
      {
         get{return m_intTop;}

         set{m_intTop = value;}

      }

      public int Height
      {
         get{return m_intHeight;}

          set{m_intHeight = value;}
      }


      public int Width
      {
         get{return m_intWidth;}

          set { m_intWidth = value; }
      }

      #endregion
   }
}
