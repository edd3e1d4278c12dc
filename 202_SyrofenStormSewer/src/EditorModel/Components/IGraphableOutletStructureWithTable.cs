#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Support;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.StormSewer.EditorModel.Components
{
   /// <summary>
   /// Extends the graphable component-with-table contract with one lookup that returns a tailwater
   /// binding field definition for an integer id. Everything else comes from the base interface, so
   /// an implementer must satisfy both contracts.
   /// </summary>
   public interface IGraphableOutletStructureWithTable : IGraphableComponentWithTable
   {
      IBindingFieldDefinition GetTailwaterFieldDefinition(int id);
   }
}
