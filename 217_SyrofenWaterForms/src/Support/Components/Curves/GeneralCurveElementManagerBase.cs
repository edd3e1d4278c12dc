/*
 * Provides shared plumbing for managers of curve element lists that also act as stored project
 * elements. Derived classes supply their storage identity, reading, writing and field columns.
 * This class supplies attribute definitions for label, element id, element label and interval
 * count, a lazily created field collection, and numbered label generation. New labels come from
 * CalcNextUntitledName, which scans the manager's elements for a matching Label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public abstract class GeneralCurveElementManagerBase : SelectableObjectListManagerBase, IStorageElement
   {
      private FieldCollection m_fields;

      public abstract void Write(IStorageWriteStream astream);
      public abstract void Read(IStorageReadStream astream, int aiVersion);
      public abstract int Id{get;}
      public abstract int Version{get;}
      public abstract bool LazyRead{get;}
      public abstract string Name{get;}
      
      protected abstract void InitializeFields();
      
      protected abstract string FindNextLabel();

      protected abstract string LabelDefault { get; }

      public GeneralCurveElementManagerBase()
      {

      }
      public virtual void PostRead()
      {
      }

      protected string NewElementLabel(string typeName, IObjectListManager manager)
      {
         return CalcNextUntitledName(manager, typeName + " - ");
      }

      /// <summary>
      /// Returns true only when it creates the collection, which tells a derived InitializeFields
      /// to add its columns exactly once. If the Fields getter created the collection earlier, this
      /// returns false and no columns are added.
      /// </summary>
      protected bool InitializeFieldsArray()
      {
         if (m_fields == null)
         {
            m_fields = new FieldCollection(5);
            return true;
         }

         return false;
      }

      protected IAttributeDefinition NewLabelAttributeDefinition()
      {
         return new DisconnectedAttributeDefinition("Label", typeof(string), string.Empty, Unit.None,
                                                      ChoiceValidaterFactory.Current.None(), "GeneralCurveLabel", string.Empty, null, LabelDefault);
      }

        protected IAttributeDefinition NewElementIdAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ElementId", typeof(int), string.Empty, Unit.None,
                                                         ChoiceValidaterFactory.Current.None(), "GeneralCurveElementId", string.Empty, null, 0);
        }

      protected IAttributeDefinition NewElementLabelAttributeDefinition()
      {
         return new DisconnectedAttributeDefinition("ElementLabel", typeof(string), string.Empty, Unit.None,
                                 ChoiceValidaterFactory.Current.None(), "GeneralCurveElementLabel", string.Empty, null, string.Empty);
      }

      /// <summary>
      /// The last argument, 10, is the same interval count that new combination elements get in
      /// SetDefaultValues.
      /// </summary>
      protected IAttributeDefinition NewIntervalsAttributeDefinition()
      {
         return new DisconnectedAttributeDefinition("NumberOfIntervals", typeof(int), string.Empty, Unit.None,
                                               ChoiceValidaterFactory.Current.None(), "GeneralCurveNumberOfIntervals", string.Empty, null, 10);
      }

      /// <summary>
      /// Created on first access if InitializeFieldsArray has not already created it.
      /// </summary>
      protected FieldCollection Fields
      {
         get
         {
            if (m_fields == null)
            {
               m_fields = new FieldCollection(5);
            }
            return m_fields;
         }
      }

      /// <summary>
      /// Every element is cast to GeneralCurveElementBase, so the list must hold only such
      /// elements; labels are compared with ordinal, case-sensitive string equality.
      /// </summary>
      private bool DoesNameExist(IObjectListManager aManager, string aName, IList elements)
      {
         bool lresult = false;
         for (int i = 0; i < elements.Count; i++)
         {
            GeneralCurveElementBase lelement = (GeneralCurveElementBase)elements[i];
            if (lelement.Label == aName)
            {
               lresult = true;
               break;
            }
         }
         return lresult;
      }

      /// <summary>
      /// Tries the suffixes 1, 2, 3 and so on until one is free, rescanning the whole list on each
      /// try. Example: with "A - 1" and "A - 2" present it returns "A - 3"; with only "A - 2"
      /// present it returns "A - 1".
      /// </summary>
      private string CalcNextUntitledName(IObjectListManager aManager, string aStartName)
      {
         int liNext = 1;
         string lstringName = aStartName + liNext.ToString(CultureInfo.InvariantCulture);
         IList elements = aManager.Elements();
         while (DoesNameExist(aManager, lstringName, elements))
         {
            lstringName = aStartName + (++liNext).ToString(CultureInfo.InvariantCulture);
         }
         return lstringName;
      }
   }
}
