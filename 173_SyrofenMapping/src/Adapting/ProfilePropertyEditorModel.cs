/*
 * Property-grid model for a single profile. The constructor narrows the inherited id list to the
 * given id and points Position at it. FilteredFieldDefinitions then offers only ElementID, Label
 * and Notes, picked by name from the inherited field definitions through a table keyed by name.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Mapping.Adapting
{
    public class ProfilePropertyEditorModel : ProfileElementEditorModel, IPropertyGridEditorModel
    {
        public ProfilePropertyEditorModel(int id, FieldDelegate fielddelegate, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IProjectEventChannel projecteventchannel, IApplicationModel applicationModel)
            : base(fielddelegate, amanager, anpm, achannel, aundomanager, projecteventchannel, applicationModel)
        {
            // Replaces whatever ids the base loaded, so the grid works on exactly this element at
            // position 0.
            this.ElementIds.Clear();
            this.ElementIds.Add(id);
            this.Position = 0;
        }

        public System.Collections.IList FilteredFieldDefinitions()
        {
            System.Collections.IList filteredcollection = new System.Collections.ArrayList();
            System.Collections.Hashtable filteredfielddefinitions = ToHashtable();

            // The order here is the display order; a name missing from the table adds null,
            // because the Hashtable indexer returns null for an absent key.
            filteredcollection.Add(filteredfielddefinitions["ElementID"]);
            filteredcollection.Add(filteredfielddefinitions["Label"]);
            filteredcollection.Add(filteredfielddefinitions["Notes"]);

            return filteredcollection;
        }

        private System.Collections.Hashtable ToHashtable()
        {
            System.Collections.Hashtable results = new System.Collections.Hashtable(FieldDefinitions.Count);
            try
            {
                for (int i = 0; i < FieldDefinitions.Count; i++)
                {
                    IFieldDefinition fd = (IFieldDefinition)FieldDefinitions[i];
                    
                    // We are getting repeated key entries in this table, so let's deal with it
                    if (results.ContainsKey(fd.Name))
                    {
                        // A later definition with the same name replaces the earlier one.
                        results[fd.Name] = fd;
                    }
                    else
                    {
                        results.Add(fd.Name, fd);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the error is traced at Debug level and the partly filled table is
                // still returned.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ToHashtable", ex, "Error Occurring when clicking on property grid");
            }
            return results;
        }

    }
}
