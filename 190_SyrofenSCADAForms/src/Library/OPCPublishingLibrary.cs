/*
 * Builds lists of enumerated-field members for OPC publishing, and reads the settings of the
 * single SCADAConnect simulator support element. GetAttributesFor keeps either the negative-valued
 * members plus the first member, or the members whose notes XML names the given element type, as
 * parsed by GetSupportedElementTypes. GetHost and GetServer both go through
 * GetCurrentSCADAConnectSimulatorID, so reading either one can create and label the simulator
 * element when the data set has none.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.SCADA.Forms.Library
{
   public static class OPCPublishingLibrary
   {
      #region Static Methods
      /// <summary>
      /// Returns DictionaryEntryEx items of label and enumeration value. With no type name, the
      /// first member comes first, followed by every member whose value is below zero, in declared
      /// order.
      /// </summary>
      public static IList GetAttributesFor(IEnumeratedField field, string domainElementTypeName)
      {
         IList attributes = new ArrayList();
         IEnumeratedTypeMember[] typeMembers = ((IDomainField)field).FieldType.GetEnumeratedTypeMembers();

         if (String.IsNullOrEmpty(domainElementTypeName))
         {
            // typeMembers[0] is read without a length check, so the field's enumerated type must
            // have at least one member.
            attributes.Add(new DictionaryEntryEx(typeMembers[0].Label, typeMembers[0].EnumerationValue, DictionaryEntryExStringType.Key));

            for (int i = 0; i < typeMembers.Length; i++)
            {
               IEnumeratedTypeMember typeMember = typeMembers[i];

               if (typeMember.EnumerationValue < 0)
               {
                  attributes.Add(new DictionaryEntryEx(typeMember.Label, typeMember.EnumerationValue, DictionaryEntryExStringType.Key));
               }
            }
         }
         else
         {
            for (int i = 0; i < typeMembers.Length; i++)
            {
               IEnumeratedTypeMember typeMember = typeMembers[i];

               //retrieve supported element types from the member notes
               string[] supportedElementTypes = GetSupportedElementTypes(typeMember.Notes);

               if (supportedElementTypes != null && Array.IndexOf(supportedElementTypes, domainElementTypeName) > -1)
               {
                  attributes.Add(new DictionaryEntryEx(typeMember.Label, typeMember.EnumerationValue, DictionaryEntryExStringType.Key));
               }
            }
         }

         return attributes;
      }


      /// <summary>
      /// Ensures that one simulator element exists. On an empty manager it adds one and labels it
      /// from the localized text, then returns the first element ID in either case.
      /// </summary>
      public static int GetCurrentSCADAConnectSimulatorID(IDomainDataSet domainDataSet)
      {
         ISupportElementManager sourceManager = domainDataSet.SupportElementManager((int)SupportElementType.SCADAConnectSimulator);

         if (sourceManager.Count == 0)
         {
            int id = sourceManager.Add();

            IEditField labelField = sourceManager.ModelingElementField("Label") as IEditField;
            labelField.SetValue(id, TextManager.Current["SCADAConnectSimulatorLabel"]);
         }

         return sourceManager.ElementIDs()[0];
      }

      public static string GetHost(IDomainDataSet domainDataSet)
      {
         int dataSourceID = GetCurrentSCADAConnectSimulatorID(domainDataSet);
         IField field = domainDataSet.FieldManager.SupportElementField("SCADAConnectSimulator_ComputerName", "SCADAConnectSimulator");
         return (string)field.GetValue(dataSourceID);
      }

      public static string GetServer(IDomainDataSet domainDataSet)
      {
         int dataSourceID = GetCurrentSCADAConnectSimulatorID(domainDataSet);
         IField field = domainDataSet.FieldManager.SupportElementField("SCADAConnectSimulator_Server", "SCADAConnectSimulator");
         return (string)field.GetValue(dataSourceID);
      }


      public static bool IsOPCDataSourceValid(IDomainDataSet domainDataSet, int dataSourceID)
      {
         bool ok = false;
         bool hostIsValid = true;
         bool serverIsValid = false;
         IField field = domainDataSet.FieldManager.SupportElementField("SCADAConnectSimulator_UseLocalMachine", "SCADAConnectSimulator");

         // The computer name must be non-empty only when this flag field is true; otherwise
         // hostIsValid stays true and only the server name decides the result.
         if ((bool)field.GetValue(dataSourceID))  // locak machine vs. host
         {
            field = domainDataSet.FieldManager.SupportElementField("SCADAConnectSimulator_ComputerName", "SCADAConnectSimulator");
            hostIsValid = (string.IsNullOrEmpty((string)field.GetValue(dataSourceID)) == false);
         }

         field = domainDataSet.FieldManager.SupportElementField("SCADAConnectSimulator_Server", "SCADAConnectSimulator");
         serverIsValid = (string.IsNullOrEmpty((string)field.GetValue(dataSourceID)) == false);

         ok = (hostIsValid && serverIsValid);

         return ok;
      }
      #endregion

      #region Private Methods
      /// <summary>
      /// Expects notes whose first node is an OPCFieldData element, so ElementTypeNames="Pipe,Pump"
      /// gives {"Pipe","Pump"}. Any other first element yields an empty array, and the split
      /// entries are not trimmed.
      /// </summary>
      private static string[] GetSupportedElementTypes(string xml)
      {
         XmlDocument doc = new XmlDocument();
         // Clearing the resolver stops LoadXml from fetching external DTDs or entities that the
         // notes refer to.
         doc.XmlResolver = null;
         doc.LoadXml(xml);

         XmlElement firstChild = doc.FirstChild as XmlElement;

         if (firstChild.Name == "OPCFieldData")
         {
            string supportedTypesString = firstChild.Attributes["ElementTypeNames"].Value;
            return supportedTypesString.Split(new char[] { ',' });
         }

         return new string[0];
      }
      #endregion
   }
}
