using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.UserDataExtensions.Domain
{
   /// <summary>
   /// Simple connected element.   Not intended to be added to a project.
   /// </summary>
   public class UnitElement
   {
      /// <summary>
      /// The unit is fixed at construction; the label and name setters below ignore assignments.
      /// </summary>
      private Unit m_unit;

      /// <summary>
      /// Initializes a new instance of the <see cref="UnitElement"/> class.
      /// </summary>
      /// <param name="unit">The unit.</param>
      public UnitElement(Unit unit)
      {
         m_unit = unit;
      }

      /// <summary>
      /// Gets or sets the display label for the associated unit.
      /// </summary>
      /// <value>The display label.</value> 
      public string UnitLabel
      {
         // The setter exists only so the property reads as get/set; writes are discarded.
         get { return ActiveUnit.Label; }
         set{}
      }

      /// <summary>
      /// Gets or sets the unit name
      /// </summary>
      public string UnitName
      {
         get{return ActiveUnit.Name;}
         set{}
      }

      /// <summary>
      /// Gets the associated unit.
      /// </summary>
      /// <value>The unit.</value>
      public Unit Unit
      {
         get { return ActiveUnit; }
      }

      /// <summary>
      /// Internal read-only access to the associated unit
      /// </summary>
      private Unit ActiveUnit
      {
         get
         {
            return m_unit;
         }
      }
   }
}
