using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Mapping.Support
{

public class ElementSymbologyCopyPasteManager : ElementSymbologyInsertManager
{
   #region Constructors
   public ElementSymbologyCopyPasteManager(IDomainApplicationModel domainApplicationModel, ElementSymbologyUserControlModel userControlModel) : base(domainApplicationModel, userControlModel) { }
    #endregion
   #region Public Methods
   public void CopyToClipboard(ITreeNodeModel item)
   {
       MemoryStream memStream = new MemoryStream();
       this.CopyToMemoryStream(memStream, item);
       Clipboard.SetDataObject(memStream);
   }

   public void CopyToMemoryStream(MemoryStream memStream, ITreeNodeModel item)
   {
       // setup the header
       IStorageFileHeader fileHeader = new XmlStorageFileHeaderBase("Symbology Copy");

       // we're just going to put this stuff in the clipboard, which has no filename attached.
       XmlTextWriter writer = new XmlTextWriter(memStream, Encoding.Unicode);

       XmlStorageWriteStream writeStream = new XmlStorageWriteStream(fileHeader, writer);
       this.CopyToXMLWriteStream(writeStream, item);
       // Flush rather than Close, because closing the XmlTextWriter would also close memStream
       // before it reaches the clipboard.
       writer.Flush();
   }

   public void CopyToXMLWriteStream(IStorageXmlWriteStream writeStream, ITreeNodeModel item)
   {
       // just initializing the copyManagers, we won't use onlyedits here.
       SymbologyDefinitionsManager masterSymDef = new SymbologyDefinitionsManager();
       SymbologyDefinitionsManager copySymDef = new SymbologyDefinitionsManager();
       ElementSymbologyAnnotationDefinitionManager annotationMan = new ElementSymbologyAnnotationDefinitionManager(1, masterSymDef);
       ElementSymbologyColorCodingDefinitionManager colorCodeMan = new ElementSymbologyColorCodingDefinitionManager (1, masterSymDef);
       ElementSymbologyGroupManager groupMan = new ElementSymbologyGroupManager (1, masterSymDef);

       // need to prepopulate our copySymDef with just the symbology definitions we need... or in the case of groups, we need to backdate our symbologyDefs
       // so we get some good multi-project links.  We'll do that, then add our managers by clones, which will inherit those link our new sym def managers.
       int maxSymDef = 0;
       foreach(SymbologyDefinition symDef in SymbologyDefinitionsManager.Elements())
       {
           // maxSymDef is the highest definition ID in the project, or 0 if it has none; with IDs
           // 1, 2 and 5 it is 5.
           maxSymDef = Math.Max(maxSymDef, symDef.ID);
       }

       // just going to go ahead and create null symbology definitions for all the sym defs we have for this project,
       // we'll fill out the ones we need when we add the children to the project.
       for(int i=1; i < maxSymDef; i++)
       {
           copySymDef.Add();
       }

       // go ahead and add all our descendants to the copy managers, which will take care of everything for us.
       AddDescendantsToManagers(item, annotationMan, colorCodeMan, groupMan, copySymDef);

       // setup our copy manifest.
       writeStream.WriteStartElement("SymbologyData");
       writeStream.WriteAttribute("ProjectGuid", MappingProject.Guid);
       copySymDef.Write(writeStream);
       groupMan.Write(writeStream);
       annotationMan.Write(writeStream);
       colorCodeMan.Write(writeStream);
       // This cast means CopyToXMLWriteStream only works with an XmlStorageWriteStream, whatever
       // the parameter type allows.
       this.WriteSelectionSets((XmlStorageWriteStream)writeStream);
       writeStream.WriteEndElement();
   }

   #endregion
   #region Helper Methods

   private void AddDescendantsToManagers(ITreeNodeModel relativeRoot, ElementSymbologyAnnotationDefinitionManager annotationMan, ElementSymbologyColorCodingDefinitionManager colorCodingMan, ElementSymbologyGroupManager groupMan, SymbologyDefinitionsManager symbologyDefMan)
   {
       // Depth-first walk of the branch. Children are pushed in order, so they are popped, and
       // added to the managers, in reverse.
       Stack<ITreeNodeModel> nodesToProcess = new Stack<ITreeNodeModel>();
       nodesToProcess.Push(relativeRoot);

       while (nodesToProcess.Count > 0)
       {
           ITreeNodeModel nextNode = nodesToProcess.Pop();

           if (TreeEditorModel.GetHasChildren(nextNode))
           {
               ITreeNodeModel[] childNodes = TreeEditorModel.GetChildTreeNodeModels(nextNode);

               if (childNodes != null)
               {
                   foreach (ITreeNodeModel child in childNodes)
                   {
                       nodesToProcess.Push(child);
                   }
               }
           }

           // Every node under the copied branch, the branch root included, must be an
           // ElementSymbologyTreeNodeModel, or this cast throws and the copy aborts.
           ElementSymbologyChild newSymbology = (ElementSymbologyChild)((ElementSymbologyTreeNodeModel)nextNode).ElementSymbology;
           // we're going to backdate the symDefs here to a local copy of the symDefManager,
           // bear in mind we'll sync that up with the current project later
           int childnumber = newSymbology.ID;

           #region SymDefs
           // For each project definition, the child's Active, Visible and Expanded state is moved
           // onto the copy definition with the same ID. This relies on copySymDef already holding
           // a definition for every ID the project uses.
           foreach(SymbologyDefinition symDef in SymbologyDefinitionsManager.Elements())
           {
               SymbologyDefinitionDataBase symDefData = newSymbology.GetSymbologyDefinitionData(symDef);
               SymbologyDefinition newSymDef = symbologyDefMan.GetSymbologyDefinition(symDef.ID);
               newSymbology.AddSymbologyDefinitionDataToSymbologyDefinition(newSymDef, symDefData.Active, symDefData.Visible, symDefData.Expanded);
           }
           #endregion
           #region Managers

           if (newSymbology is ElementSymbologyAnnotationDefinition)
           {
               ElementSymbologyAnnotationDefinition newAnnotationDef = (ElementSymbologyAnnotationDefinition)newSymbology;
               annotationMan.AddBasic(newAnnotationDef);
           }
           else if (newSymbology is ElementSymbologyColorCodingDefinition)
           {
               ElementSymbologyColorCodingDefinition newColorCodingDef = (ElementSymbologyColorCodingDefinition)newSymbology;
               colorCodingMan.AddBasic(newColorCodingDef);
           }
           else if (newSymbology is ElementSymbologyGroup)
           {
               ElementSymbologyGroup newGroup = (ElementSymbologyGroup)newSymbology;
               groupMan.AddBasic(newGroup);
           }
           else
           {
               // Any child type other than annotation, colour coding or group aborts the whole
               // copy, so nothing partial reaches the clipboard.
               throw new ApplicationException("Attempt to copy invalid child symbology element.");
           }

           #endregion
       }
   }

   public void PasteFromClipboard(ElementSymbologyTreeNodeModel newParent)
   {
       IDataObject data = Clipboard.GetDataObject();
       object memStreamsObject;

       // Only data stored as a MemoryStream, as CopyToClipboard does, is found here; for anything
       // else this is null and the paste does nothing.
       memStreamsObject = data.GetData(typeof(MemoryStream));

       if (memStreamsObject != null)
       {
           MemoryStream memStream = (MemoryStream)memStreamsObject;

           // The paste runs through the project's undo manager so it can be undone as one action.
           IUndoableAction action = new UndoableSymbologyPasteAction(this, TreeEditorModel, UserControlModel, newParent, memStream);

           action.DoAction(MappingProject.UndoManager);
       }
   }

   /// <summary>
   /// One entry per child inserted by a paste, holding the child it replaced when IsReplacement is
   /// true.
   /// </summary>
   public struct PasteOperation
   {
       public readonly ElementSymbologyChild AddedChild;
       public readonly ElementSymbologyChild ReplacedChild;
       public readonly bool IsReplacement;

       public PasteOperation(ElementSymbologyChild addedChild, ElementSymbologyChild replacedChild, bool isReplacement)
       {
           this.AddedChild  = addedChild;
           this.ReplacedChild = replacedChild;
           this.IsReplacement = isReplacement;
       }
   }

   public void PasteFromMemoryStream(MemoryStream memStream, ElementSymbologyTreeNodeModel newParent, out List<PasteOperation> insertionLog)
   {
       // ok, need to position the current position of the stream back at the start
       memStream.Seek(0, SeekOrigin.Begin);
       // With no resolver, external references in the pasted XML are not fetched.
       XmlReader reader = new XmlTextReader(memStream) { XmlResolver = null };
       IStorageFileHeader fileHeader = new XmlStorageFileHeaderBase("Symbology Paste");
       XmlStorageReadStream readStream = new XmlStorageReadStream(fileHeader, reader);
       this.PasteFromXMLReadStream(readStream, newParent, out insertionLog);
       reader.Close();
   }

   private List<PasteOperation> m_insertionLog;
   private bool m_isCrossProject;
   private Dictionary<int, string> m_pastingSelectionSets;

   public void PasteFromXMLReadStream(XmlStorageReadStream readStream, ElementSymbologyTreeNodeModel newParent, out List<PasteOperation> insertionLog)
   {
       try
       {
           // copy manifest, buildup our Managers and SymbologyDefinitions
           SymbologyDefinitionsManager copySymDefsManager = new SymbologyDefinitionsManager();
           SymbologyDefinitionsManager masterSymDefsManager = new SymbologyDefinitionsManager();
           ElementSymbologyAnnotationDefinitionManager annotationMan = new ElementSymbologyAnnotationDefinitionManager(1, masterSymDefsManager);
           ElementSymbologyColorCodingDefinitionManager colorCodingMan = new ElementSymbologyColorCodingDefinitionManager(1, masterSymDefsManager);
           ElementSymbologyGroupManager groupMan = new ElementSymbologyGroupManager(1, masterSymDefsManager);

           // inserting our new Manager Data onto the copyManagers here.
           readStream.NextContentNode();
           Guid projectGuid = readStream.ReadGuidAttribute("ProjectGuid");
           // OnInsertChild appends to this list during Insert, so it must exist before Insert is
           // called.
           m_insertionLog = new List<PasteOperation>();
           // A different project GUID marks the paste as cross-project, which Insert is told
           // about.
           m_isCrossProject = (MappingProject.Guid != projectGuid);

           copySymDefsManager.Read(readStream, ManagerCollection.Version);
           groupMan.Read(readStream, ManagerCollection.Version);
           annotationMan.Read(readStream, ManagerCollection.Version);
           colorCodingMan.Read(readStream, ManagerCollection.Version);

           m_pastingSelectionSets = ReadSelectionSets(readStream);
           // The paste goes under the owning parent of the chosen node, not always under the node
           // itself.
           newParent = UserControlModel.GetOwningParentNode(newParent);

           // aggregate all our "children" elements up into a list.
           List<ElementSymbologyChild> childrenToInsert = new List<ElementSymbologyChild>(annotationMan.Count + colorCodingMan.Count + groupMan.Count);

           foreach (ElementSymbologyAnnotationDefinition annoDef in annotationMan.Elements())
           {
               childrenToInsert.Add(annoDef);
           }

           foreach (ElementSymbologyColorCodingDefinition colorDef in colorCodingMan.Elements())
           {
               childrenToInsert.Add(colorDef);
           }

           foreach (ElementSymbologyGroup group in groupMan.Elements())
           {
               childrenToInsert.Add(group);
           }

           // and insert those children
           this.Insert(childrenToInsert, copySymDefsManager, m_pastingSelectionSets, m_isCrossProject, newParent);
           insertionLog = m_insertionLog;

           // refresh our symbology grid and our color codings with "nice" colors.
           // expand our parent node in the grid, which will update the grid for us
           newParent.Expanded = true;
           // update the treenode structures, in case something added separately
           UserControlModel.RefreshTreeNodes();
           // map our color codings
           UserControlModel.ReOrderColorCoding(newParent.ElementSymbology.ElementTypeID);
           // update them to use our desired colors.
           UserControlModel.RefreshColorCoding(newParent.ElementSymbology.ElementTypeID);
        }
       catch
        {
           // Any failure is swallowed, and a null log is how callers learn of it. Children
           // inserted before the failure are not reported.
           insertionLog = null;
        }
   }

   protected override void SetSymbologyDefinitionIDs(SymbologyDefinitionsManager incomingSymbDefs)
   {
       base.SetSymbologyDefinitionIDs(incomingSymbDefs);

       // prune off the symDefs we don't have.
       System.Collections.IList objectListToDelete = incomingSymbDefs.Elements();
       // Walks backwards so that Delete(i) does not shift the indices still to be visited. Only
       // definition IDs the target project has survive.
       for (int i = objectListToDelete.Count - 1; i >= 0; i--)
       {
           int incomingDefID = ((SymbologyDefinition)objectListToDelete[i]).ID;
           bool symDefExists = false;

           foreach (SymbologyDefinition symDef in ManagerCollection.SymbologyDefinitionsManager.Elements())
           {
               if (incomingDefID == symDef.ID)
               {
                   symDefExists = true;
               }
           }

           if (!symDefExists)
           {
               incomingSymbDefs.Delete(i);
           }
       }
   }

   protected override void OnInsertChild(ElementSymbologyChild insertedChild, ElementSymbologyChild oldChild, bool wasReplaced)
   {
       base.OnInsertChild(insertedChild, oldChild, wasReplaced);
       // Records each insertion so that PasteFromXMLReadStream can hand the log back to its
       // caller.
       m_insertionLog.Add(new PasteOperation(insertedChild, oldChild, wasReplaced));
   }

   #endregion
}

}
