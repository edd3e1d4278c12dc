/*
 * Turns the topology IsActive flag off for one selection of elements and on for another, as an
 * undoable action. Do and redo write false to the first set and true to the second, and undo
 * writes the opposite values. Each element type's IsActive edit field is looked up once and cached
 * by type ID. Success raises one modified notification for each selection item that has element
 * IDs.
 */
using System;
using System.Windows.Forms;

using Syrofen.Support.Library;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;


namespace Syrofen.Drawing.Domain
{     
   public class UndoableUpdateIsActiveAction : UndoableActionBase
   {
      /// <summary>
      /// The alternative type ID passed to the field manager when the IsActive field is looked up.
      /// </summary>
      private const int TopologyAlternativeTypeId = 3;

      private SelectionSetItemCollection m_elementsToTurnOff;
      private SelectionSetItemCollection m_elementsToTurnOn;
      private DomainElementEventChannel m_domainElementEventChannel;
      private IDomainProject m_project;
      /// <summary>
      /// A cache from element type ID to that type's IsActive field, filled by GetIsActiveField.
      /// </summary>
      private IHmIDToObjectDictionary m_isActiveFieldMap = new HmIDToObjectHashtable();

      #region Construction / Finalization

      public UndoableUpdateIsActiveAction( SelectionSetItemCollection elementsToTurnOff,
                                           SelectionSetItemCollection elementsToTurnOn,
                                           DomainElementEventChannel domainElementEventChannel,
                                           IDomainProject project )
      {
         m_elementsToTurnOff = elementsToTurnOff;
         m_elementsToTurnOn = elementsToTurnOn;
         m_domainElementEventChannel = domainElementEventChannel;
         m_project = project;
      }

      #endregion

      #region Properties

      public override string Label
      {
         get
         {
            return TextManager.Current [ "undoableUpdateIsActiveActionLabel" ];
         }
      }

      private SelectionSetItemCollection ElementsToTurnOff
      {
         get
         {
            return m_elementsToTurnOff;
         }
      }

      private SelectionSetItemCollection ElementsToTurnOn
      {
         get
         {
            return m_elementsToTurnOn;
         }
      }

      private DomainElementEventChannel DomainElementEventChannel
      {
         get
         {
            return m_domainElementEventChannel;
         }
      }

      private IDomainProject Project
      {
         get
         {
            return m_project;
         }
      }

      private IHmIDToObjectDictionary IsActiveFieldMap
      {
         get
         {
            return m_isActiveFieldMap;
         }
      }

      #endregion

      #region Methods

      protected override void DoActionBasic()
      {
         UpdateItems ( false );
      }

      protected override void UndoActionBasic()
      {
         UpdateItems ( true );
      }

      protected override void RedoActionBasic()
      {
         UpdateItems ( false );
      }

      protected override void DoSucceeded()
      {
         // Both collections are reported, whichever direction was applied last.
         DoSucceededImpl ( ElementsToTurnOff );
         DoSucceededImpl ( ElementsToTurnOn );
      }

      private void UpdateItems ( bool reverseValue )
      {
         // True for undo: elements that were turned off go back to active, and elements that were
         // turned on go back to inactive.
         if ( reverseValue )
         {
            UpdateItemsImpl ( ElementsToTurnOff, true );
            UpdateItemsImpl ( ElementsToTurnOn, false );
         }
         else
         {
            UpdateItemsImpl ( ElementsToTurnOff, false );
            UpdateItemsImpl ( ElementsToTurnOn, true );
         }
      }

      private IEditField GetIsActiveField ( int elementTypeId )
      {
         if ( IsActiveFieldMap.Contains ( elementTypeId ) )
         {
            return ( IEditField ) IsActiveFieldMap [ elementTypeId ];
         }
         else
         {
            // The as cast gives null when the field is not an IEditField, and that null is stored
            // too; UpdateItemsImpl skips types whose field is null.
            IsActiveFieldMap.Add ( elementTypeId, Project.DomainDataSet.FieldManager.DomainElementField ( 
               "HMIActiveTopologyIsActive", TopologyAlternativeTypeId, elementTypeId ) as IEditField );
         }

         return ( IEditField ) IsActiveFieldMap [ elementTypeId ];
      }

      private void DoSucceededImpl ( SelectionSetItemCollection items )
      {
         // Filled with the field ID of the first item that has IDs, then reused for the later
         // items in the same collection.
         HmIDCollection fieldIDs = new HmIDCollection ( 1 );

         for ( int itemIndex = 0; itemIndex < items.Count; itemIndex++ )
         {
            // Items with no element IDs produce no notification.
            if ( items [ itemIndex ].Ids.Count > 0 )
            {
               if ( fieldIDs.Count == 0 )
               {
                  fieldIDs.Add ( GetIsActiveField ( items [ itemIndex ].ElementTypeId ).Id );
               }

               DomainElementEventChannel.NotifyElementsModified ( items [ itemIndex ].ElementTypeId, items [ itemIndex ].Ids,
                  fieldIDs, Project );
            }
         }
      }

      private void UpdateItemsImpl ( SelectionSetItemCollection items, bool isActiveValue )
      {
         for ( int itemIndex = 0; itemIndex < items.Count; itemIndex++ )
         {
            if ( items [ itemIndex ].Ids.Count > 0 )
            {
               IEditField isActiveField = GetIsActiveField ( items [ itemIndex ].ElementTypeId );

               // Null when the type's field could not be used as an IEditField; such items are
               // left unchanged.
               if ( isActiveField != null )
               {
                  HmIDCollection elementIDs = items [ itemIndex ].Ids;

                  for ( int elementIDIndex = 0; elementIDIndex < elementIDs.Count; elementIDIndex++ )
                  {
                     // Every element in the item receives the same boolean value, one write per
                     // ID.
                     isActiveField.SetValue ( elementIDs [ elementIDIndex ], isActiveValue );
                  }
               }

            }
         }
      }
      #endregion
   }
}
