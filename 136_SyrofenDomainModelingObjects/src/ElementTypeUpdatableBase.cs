/*
 * Element type whose ID and name can be changed. The broker is updated first, and then the locally
 * held ID. Because every base member reads the virtual Id, they follow the new ID.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
   public abstract class ElementTypeUpdatableBase : ElementTypeBase , IElementTypeUpdatable
   {

      #region IElementTypeUpdateable Members

      public virtual void SetId( int newId )
      {
         // Does nothing when the ID is unchanged. The broker must implement
         // ITypeDataBrokerUpdatable or the cast throws, and it throws before the local ID changes.
         if( newId != Id )
         {
            ((ITypeDataBrokerUpdatable)TypeDataBroker).SetID( Id, newId );

            this.id = newId;
         }
      }

      public void SetName( string newName )
      {
         TypeDataBroker.SetName( Id, newName );
      }

      #endregion

      /// <summary>
      /// Returns this class's own id field, which SetId updates; the base class keeps the
      /// constructor value in its private field.
      /// </summary>
      public override int Id
      {
         get
         {
            return id;
         }
      }

      public ElementTypeUpdatableBase( int id, ITypeDataBroker dataBroker )
         : base( id, dataBroker )
      {
         this.id = id;
      }

      /// <summary>
      /// Starts equal to the base's ID and diverges only through SetId.
      /// </summary>
      private int id;
   }
}
