/*
 * Reads one profile definition from the XML stream into the domain project's profile manager. It
 * adds a new profile and sets its Label and Notes fields from attributes. It then splits the
 * space-separated ElementGemsIDs list, translates each id through the map supplied by
 * ProfileDefinitionStorageElement and stores the result as the profile's selected elements. The
 * section element passes the same map to every profile it reads.
 */
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Domain;

using Syrofen.Support.Library;
using Syrofen.Framework.Application;

using System.Collections;


namespace Syrofen.WcdXmlReader.Support.StorageElements
{
  //wrapper class for reading in the a single profile definition
  public class ProfileDefinitionStorageAtom : WcdXmlStorageAtomBase
  {



    public ProfileDefinitionStorageAtom(IProjectApplicationModel applicationModel, IDictionary gemsToIdahoIdMap)
      : base(applicationModel)
    {
      m_gemsToIdahoIdMap = gemsToIdahoIdMap;
    }

    #region IStorageAtom Members

    public void Read(IStorageReadStream stream, int version)
    {
      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;


      //grab a handle to the profile manager and create a new profile
      ISelectionSetManager profileManager = ((IDomainProject)CurrentProject).DomainDataSet.ProfileManager;
      // newId is the key under which every field value below is stored for this profile.
      int newId = profileManager.Add();


      string label = stream.ReadStringAttribute("Label");
      IField labelField = profileManager.ModelingElementField("Label");
      //set profile name
      ((IEditField)labelField).SetValue(newId, label);

      string notes = stream.ReadStringAttribute("Notes");
      IField notesField = profileManager.ModelingElementField("Notes");
      //set profile notes
      ((IEditField)notesField).SetValue(newId, notes);




      //SelectedElements
      string Ids = stream.ReadStringAttribute("ElementGemsIDs");
      string[] tokens = StringLibrary.GetTokens(Ids, new char[] { ' ' });

      HmIDCollection gemsIDs = new HmIDCollection();

      foreach (string str in tokens)
      {
        int gemsId = (int)TypeLibrary.NewFromString(typeof(int), str);

        //convert from old GEMS id to the Idaho id
        object idahoId = (m_gemsToIdahoIdMap == null) ? gemsId : m_gemsToIdahoIdMap[gemsId];

        // An id whose lookup yields null is dropped. For example, if the map holds only 3 → 12 and
        // returns null for absent keys, the tokens "3 7" produce a collection containing just 12.
        if (idahoId != null)
          gemsIDs.Add((int)idahoId);
      }


      // The translated collection, possibly empty if the attribute held no tokens or every lookup
      // gave null, becomes the profile's selection.
      IField selectedField = profileManager.SelectionSetField("SelectionSetElementIDs");
      //set selected
      ((IEditField)selectedField).SetValue(newId, gemsIDs);




    }

    public string Name
    {
      get
      {
        return "ProfileDefinition";
      }
    }

    #endregion

    IDictionary m_gemsToIdahoIdMap;

  }
}
