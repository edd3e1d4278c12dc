/*
 * Exposes a read-only text field whose value for each domain element is the localized name of that
 * element's type. It is built on top of another field that holds element IDs. GetValue reads the
 * ID from the wrapped field, asks the data set for the element's domain type, maps that to a
 * standard type name and looks the name up in TextManager. GetValues with no argument collects IDs
 * from the managers of the top-level element types and builds a dictionary by calling GetValue
 * once per ID. Id, Category and Notes come from the wrapped field, and their setters, like
 * Label's, discard the value.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Control.Support.Tools.GIS
{
   public class GISIDElementTypeField : IField, IModelingElementField
   {
      public GISIDElementTypeField(IDomainDataSet domainDataSet, IField idField)
      {
         DomainDataSet = domainDataSet;
         IDField = idField;
      }

      /// <summary>
      /// The index is passed unchanged to IDField.GetValue and the result is cast to int, so the
      /// wrapped field must return an int. GetValues(ids) passes element IDs here.
      /// </summary>
      public object GetValue(int index)
      {
         int elementId = (int)IDField.GetValue(index);
         int elementTypeId = DomainDataSet.DomainElementTypeID(elementId);
         string domainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeId);

         return TextManager.Current[domainElementTypeName];
      }

      public IDictionary GetValues()
      {
         HmIDCollection ids = new HmIDCollection();
         DomainElementTypeCollection domainElementTypeCollection = DomainDataSet.DomainDataSetType().DomainElementTypes(true);
         for (int i = 0; i < domainElementTypeCollection.Count; i++)
         {
            // Types with a nonzero ParentID are skipped, so only the managers of top-level types
            // supply IDs.
            if (domainElementTypeCollection[i].ParentID != 0)
            {
               continue;
            }

            IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(domainElementTypeCollection[i].Id);
            ids.AddRange(domainElementManager.ElementIDs());
         }

         return GetValues(ids);
      }

      public IDictionary GetValues(HmIDCollection ids)
      {
         // The dictionary is sized to ids.Count. A duplicate ID overwrites its own entry, leaving
         // one entry per distinct ID.
         IDictionary dictionary = DictionaryLibrary.NewHmIDToObjectDictionary(ids.Count);
         for (int i = 0; i < ids.Count; i++)
            dictionary[ids[i]] = GetValue(ids[i]);
         return dictionary;
      }


      public int Id
      {
         get { return IDField.Id; }
      }

      public string Name
      {
         get { return "GISIDElementType"; }
      }

      public string Label
      {
         get { return TextManager.Current[Name]; }
         set { }
      }

      public int ElementTypeID
      {
         // Always 0; the field is not tied to a single element type.
         get { return 0; }
      }

      public ModelingElementType SupportedModelingElementType
      {
         get { return ModelingElementType.DomainElement; }
      }                   

      public FieldDataType FieldDataType
      {
         get { return FieldDataType.Text; }
      }

      public string Category
      {
         get { return IDField.Category; }
         set { }
      }

      public string Notes
      {
         get { return IDField.Notes; }
         set { }
      }

      private IField IDField { get; set; }
      private IDomainDataSet DomainDataSet { get; set; }
   }
}
