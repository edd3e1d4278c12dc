#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

#endregion

namespace Syrofen.StormSewer.Application.Editors
{
   /// <returns>Delegate that when called, gets the element editor model that is the closest owner to
   /// the irregular section editor model..</returns>
   public delegate IDomainElementEditorModel GetInitialIrregularSectionEditorParentDomainEditorModel();
}
