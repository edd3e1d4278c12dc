/*
 * Stores which scenarios are checked for a batch run as a map from element id to flag, and saves
 * and restores that map as XML through the storage stream interfaces. Write emits a Scenarios
 * element with one Scenario child per entry. Read clears the map and rebuilds it from those
 * children.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Support
{
// ReSharper disable once InconsistentNaming
    public class ScenarioBatchRunStorageElement : InstanceStorageElementBase
    {
        public ScenarioBatchRunStorageElement() : base(73, "ScenarioBatchRunStorageElement")
        {
            CheckedItems = new Dictionary<int, bool>();
        }

        /// <summary>
        /// Expects an IStorageXmlWriteStream; the finally block closes Scenarios even when writing
        /// an entry throws.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            var stream = astream as IStorageXmlWriteStream;
            try
            {
                stream.WriteStartElement("Scenarios");
                foreach (var v in CheckedItems)
                {
                    stream.WriteStartElement("Scenario");
                    stream.WriteAttribute("ElementID", v.Key);
                    stream.WriteAttribute("IsChecked", v.Value);
                    stream.WriteEndElement();
                }
            }
            finally
            {
                stream.WriteEndElement();
            }
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            CheckedItems.Clear();
            var stream = astream as IStorageXmlReadStream;
            //first next call reads in the starting <ScenarioBatchRunStorageElement>
            stream.NextContentNode();
            if (stream.Name == "Scenarios")
            {
               while (stream.NextContentNode())
               {
                   if (stream.Name == "Scenario")
                   {
                       var elementID = stream.ReadIntAttribute("ElementID", 0);
                       var isChecked = stream.ReadBooleanAttribute("IsChecked", false);
                       // A missing or non-positive ElementID reads as 0 or less and is dropped; a
                       // repeated id throws from Dictionary.Add.
                       if (elementID > 0)
                       {
                           CheckedItems.Add(elementID, isChecked);
                       }
                   }
                   else if (stream.Name == "Scenarios" && stream.NodeType == XmlNodeType.EndElement ||
                            stream.Name == Name && stream.NodeType == XmlNodeType.EndElement)
                   {
                       // Reading stops at the end tag of Scenarios or of this element, so content
                       // after it is left unread.
                       break;
                   }
               }
            }
        }

        public void ReassignCheckedItems(IDictionary<int, bool> checkedItems)
        {
            if (checkedItems != null)
            {
               // The given dictionary is kept by reference, so later changes the caller makes show
               // up here; null leaves the current map in place.
               CheckedItems = checkedItems;
            }
        }

        public override int Version
        {
            get
            {
                return 1;
            }
        }

        public IDictionary<int, bool> CheckedItems { get; private set; }

    }
}
