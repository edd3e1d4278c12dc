/*
 * An abstract base for single-element editors over a change-log filter. It exposes the filter's
 * type and label by casting the element, which must be a ChangeLogFilterElementBase for FilterType
 * and an IChangeLogFilterElement for Label.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.EditorModel
{
   public abstract class ChangeLogFilterEditorModelBase : SingleElementEditorModelBase
   {
      public ChangeLogFilterEditorModelBase(String asName, object aoElement)
         : base(asName, aoElement)
      {
      }

      public FilterType FilterType { get { return ((ChangeLogFilterElementBase)Element).FilterType; } }

      public override String Label
      {
         get { return ((IChangeLogFilterElement)Element).Label; }
      }
   }
}
