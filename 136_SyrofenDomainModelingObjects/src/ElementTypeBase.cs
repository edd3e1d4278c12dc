/*
 * Element type whose name, label, notes and standard-type flag are all read from a type data
 * broker by the type's ID, with only the ID and the broker held locally. Labels of standard types
 * are translated through TextManager when the broker's connection is in default mode.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
   public abstract class ElementTypeBase : IElementType
   {
      #region IElementType Members

      public override string ToString()
      {
         return Name;
      }

      public virtual int Id
      {
         get { return id; }
      }

      public virtual string Name
      {
         // Not cached; every access asks the broker.
         get { return TypeDataBroker.GetName( Id ); }
      }

      public virtual string Label
      {
         get
         {
            // For standard types under the default connection mode, the stored label is used as a
            // lookup key into TextManager rather than shown directly. With no connection, or for
            // non-standard types, the stored text is returned as is.
            string label = TypeDataBroker.GetLabel( Id );

            if( IsStandardType && TypeDataBroker.Connection != null && 
               TypeDataBroker.Connection.ConnectionMode == ConnectionMode.Default )
            {
               return TextManager.Current[label];
            }

            return label;
         }
         set
         {
            // Writes the raw label, not a translated one.
            TypeDataBroker.SetLabel( Id, value );
         }
      }

      public virtual string Notes
      {
         get { return TypeDataBroker.GetNotes( Id ); }
         set { TypeDataBroker.SetNotes( Id, value ); }
      }

      public virtual bool IsStandardType
      {
         get { return TypeDataBroker.IsStandardType( Id ); }
      }

      #endregion

      public ElementTypeBase( int id, ITypeDataBroker dataBroker )
      {
         this.id = id;
         typeDataBroker = dataBroker;
      }

      /// <summary>
      /// Virtual so that subclasses can supply a different broker; all members in this class read
      /// it through this property.
      /// </summary>
      protected virtual ITypeDataBroker TypeDataBroker
      {
         get { return typeDataBroker; }
      }

      private readonly int id;

      private readonly ITypeDataBroker typeDataBroker;
   }
}
