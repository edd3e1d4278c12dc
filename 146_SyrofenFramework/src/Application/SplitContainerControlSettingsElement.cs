/*
 * Holds a settings entry pairing a split container name with its splitter distance; the name is
 * fixed at construction and only the distance can change.
 */
namespace Syrofen.Framework.Application
{
   public  class SplitContainerControlSettingsElement
    {
       private int m_splitterDistance;
       private string m_stringName = string.Empty;

       public SplitContainerControlSettingsElement(string name, int splitterDistance)
       {
           m_stringName = name;
           m_splitterDistance = splitterDistance;
       }

       public string Name { get { return m_stringName; } }

       public int SplitterDistance 
       { 
           get 
           { 
               return m_splitterDistance; 
           }
           set
           {
               m_splitterDistance = value;
           }
       }
   }
}
