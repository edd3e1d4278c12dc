/*
 * Holds the shared state of a symbology definition, which is a name fixed at construction, a
 * numeric ID and three display flags, and saves and loads that state as XML attributes through the
 * storage streams. Read and Write handle the same four attributes under the same names. The
 * streams passed in must be the XML variants, or the casts throw InvalidCastException. The name is
 * neither written nor read, so only the constructor sets it.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
   public abstract class SymbologyDefinitionDataBase: IStorageAtom, INamable
   {
      #region Readonly & Static Fields

      public const bool DEFAULT_VISIBLE = false;
      public const bool DEFAULT_ACTIVE = false;
      public const bool DEFAULT_EXPANDED = false;

      #endregion

      #region Fields

      private int m_id;
      private string m_name;
      private bool m_visible;
      private bool m_active;
      private bool m_expanded;

      #endregion

      #region Constructors

      /// <summary>
      /// Chains with ID 0, the same value Read falls back to when the ID attribute is absent.
      /// </summary>
      public SymbologyDefinitionDataBase(string name)
         : this(name, 0)
      {
      }

      public SymbologyDefinitionDataBase(string name, int id)
      {
         m_name = name;
         m_id = id;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Read-only, so the name stays whatever the constructor received, including null.
      /// </summary>
      public string Name
      {
         get
         {
            return m_name;
         }
      }
      public int ID
      {
         get
         {
            return m_id;
         }
         set
         {
            m_id = value;
         }
      }

      public bool Visible
      {
         get
         {
            return m_visible;
         }
         set
         {
            m_visible = value;
         }
      }
      public bool Active
      {
         get
         {
            return m_active;
         }
         set
         {
            m_active = value;
         }
      }
      public bool Expanded
      {
         get
         {
            return m_expanded;
         }
         set
         {
            m_expanded = value;
         }
      }

      #endregion

      #region IStorageAtom_Members

      /// <summary>
      /// The version argument is not consulted. A missing attribute takes its fallback, so a stream
      /// without Visible leaves the flag at DEFAULT_VISIBLE, which is false.
      /// </summary>
      public virtual void Read(IStorageReadStream stream, int version)
      {
         IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

         m_id = xmlStream.ReadIntAttribute("ID", 0);

         m_visible = xmlStream.ReadBooleanAttribute("Visible", DEFAULT_VISIBLE);
         m_active = xmlStream.ReadBooleanAttribute("Active", DEFAULT_ACTIVE);
         m_expanded = xmlStream.ReadBooleanAttribute("Expanded", DEFAULT_EXPANDED);
      }

      /// <summary>
      /// Name is not written, so after a reload it comes only from the constructor call.
      /// </summary>
      public virtual void Write(IStorageWriteStream stream)
      {
         IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)stream;

         xmlStream.WriteAttribute("ID", m_id);

         xmlStream.WriteAttribute("Visible", m_visible);
         xmlStream.WriteAttribute("Active", m_active);
         xmlStream.WriteAttribute("Expanded", m_expanded);
      }

      #endregion
   }
}
