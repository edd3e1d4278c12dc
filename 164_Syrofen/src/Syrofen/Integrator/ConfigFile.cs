/*
 * Rewrites the executable's ".config" file so the runtime can bind a product's signed assemblies
 * from its install folder, and later removes those entries again. WriteConfig and CleanConfig
 * follow the same steps: move the existing config to a temporary file, load it as an XmlDocument,
 * edit it in memory, then write it back to the original path, restoring the saved copy if any step
 * throws. Edits go under configuration/runtime/assemblyBinding: dependentAssembly entries tagged
 * with a provider attribute equal to sName, an optional probing privatePath, and an optional
 * legacy security policy element. Removal depends on that provider tag, so WriteConfig clears
 * older entries for sName before adding new ones.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

namespace Syrofen.Integrator
{
    /// <summary>
    /// Has no fields; every method works only on its arguments and the files they name, so one
    /// instance can serve many calls.
    /// </summary>
    public class ConfigFile
    {
        public ConfigFile()
        {
        }

        /// <summary>
        /// Builds the new config from the old one. Entries with missing files and earlier entries
        /// for sName are dropped. Then one dependentAssembly is added per signed DLL in sInstallDir
        /// (when bAddMainAssemblies is set) and in its SharedAssemblies subfolder. The probing path
        /// is reset only when sCultureName is non-empty.
        /// </summary>
        public void WriteConfig(IIntegrator tIntegrator, string sName, string sCultureName, string sExeName, string sInstallDir, bool bAddMainAssemblies)
        {
            // The config sits next to the executable, so "app.exe" gives "app.exe.config".
            string sFile = tIntegrator.PlatformExecutableName + ".config";		// associated config file

            // GetTempFileName creates an empty file and returns its path. That path becomes the
            // backup location for the original config.
            string sConfigSave = Path.GetTempFileName();

            if (File.Exists(sFile))
            {
                // delete any existing redirect file
                File.Delete(sConfigSave);

                // The empty temp file is deleted so File.Move can take its name. If the file is
                // still there, the move cannot succeed, so the method stops before touching the
                // original.
                if (File.Exists(sConfigSave))
                {
                    string sError = string.Format(CultureInfo.InvariantCulture, "An old config file for {0} already exists, please delete it.", tIntegrator.PlatformName);
                    throw new ApplicationException(sError);
                }

                // From here on, the original config exists only at sConfigSave until it is
                // rewritten, or copied back in the catch block.
                File.Move(sFile, sConfigSave);
            }

            XmlTextWriter xmlNewConfigFile = null;
            try
            {
                XmlDocument xmlOldConfigFileData = new System.Xml.XmlDocument();

                // Opening the writer creates or truncates sFile. The old data is read from the
                // saved copy, not from sFile, so nothing is lost.
                xmlNewConfigFile = new XmlTextWriter(sFile, Encoding.UTF8);
                xmlNewConfigFile.Formatting = Formatting.Indented;
                xmlNewConfigFile.Indentation = 1;

                try
                {
                    // When no config existed, sConfigSave is still the empty temp file, so Load
                    // throws XmlException. The exception is ignored and editing starts from an
                    // empty document.
                    xmlOldConfigFileData.Load(sConfigSave);
                }
                catch (XmlException)
                {
                }

                // The cleanup steps run only while the saved copy is present, and they work on
                // whatever Load produced, including an empty document.
                if (File.Exists(sConfigSave))
                {
                    // Remove invalid entries.
                    RemoveInvalidDependentAssemblies(xmlOldConfigFileData);

                    // Remove all dependency information for our own assemblies.
                    RemoveDependentAssemblies(xmlOldConfigFileData, sName);

                    // Probing entries for sName are removed only when a culture is given. This
                    // matches the AddProbingXmlElement call further down, so reinstalling does not
                    // add sName to privatePath twice.
                    if (sCultureName != string.Empty)
                    {
                        RemoveProbingXmlEntry(xmlOldConfigFileData, sName);
                    }
                }

                string sVersion = string.Empty;

                try
                {
                    // The executable's assembly version becomes the version attribute of each new
                    // entry. If the file is missing or is not an assembly, sVersion stays empty
                    // and WriteDependentAssemblies leaves that attribute out.
                    sVersion = System.Reflection.AssemblyName.GetAssemblyName(Path.Combine(sInstallDir, sExeName)).Version.ToString();
                }
                catch { }

                // Write new dependency information for our own assemblies, and for the
                // shared assemblies folder underneath the install folder if it exists.
                if (bAddMainAssemblies)
                {
                    WriteDependentAssemblies(xmlOldConfigFileData, sVersion, sInstallDir, sName, sCultureName);
                }

                string sSharedAssembliesFolder = Path.Combine(sInstallDir, "SharedAssemblies");
                if (Directory.Exists(sSharedAssembliesFolder))
                {
                    WriteDependentAssemblies(xmlOldConfigFileData, sVersion, sSharedAssembliesFolder, sName, sCultureName);
                }

                if (sCultureName != string.Empty)
                {
                    AddProbingXmlElement(xmlOldConfigFileData, sName);
                }

                // The legacy security policy element is added only for an AutoCADIntegrator whose
                // Release equals this exact string.
                if ((tIntegrator is AutoCADIntegrator) && (((AutoCADIntegrator)tIntegrator).Release == "R19.0"))
                {
                    AddLegacySecurityPolicy(xmlOldConfigFileData);
                }

                // WriteContentTo sends every child of the document, including a declaration added
                // by GetDependentAssembliesParentNode, through the indented UTF-8 writer.
                xmlOldConfigFileData.WriteContentTo(xmlNewConfigFile);
            }
            catch (System.Exception exc)
            {
                // On failure the writer is closed first so sFile is no longer held open. Then the
                // partial output is deleted and the saved copy is copied back before the exception
                // is rethrown.
                if (xmlNewConfigFile != null)
                {
                    xmlNewConfigFile.Close();
                }
                File.Delete(sFile);
                if (File.Exists(sConfigSave))
                {
                    File.Copy(sConfigSave, sFile, true);
                }
                // Rethrowing with "throw exc" keeps the same exception object, but its stack trace
                // now starts at this line.
                throw exc;
            }
            finally
            {
                if (xmlNewConfigFile != null)
                {
                    try
                    {
                        // If the catch block already closed the writer, Flush throws
                        // ObjectDisposedException, which is ignored here.
                        xmlNewConfigFile.Flush();
                    }
                    catch (ObjectDisposedException) { }

                    xmlNewConfigFile.Close();
                }

                // The temporary backup is deleted on both success and failure; on the failure path
                // it has already been copied back to sFile.
                if (File.Exists(sConfigSave)) { File.Delete(sConfigSave); }
            }
        }

        /// <summary>
        /// Undoes WriteConfig for sName. It removes the dependentAssembly entries for sName and,
        /// when sCultureName is non-empty, its probing folders, and leaves every other entry as it
        /// is. If no config file exists, nothing is written.
        /// </summary>
        public void CleanConfig(IIntegrator tIntegrator, string sName, string sCultureName)
        {
            string sFile = tIntegrator.PlatformExecutableName + ".config";		// associated config file

            string sConfigSave = Path.GetTempFileName();

            // delete any existing redirect and file.config save files
            File.Delete(sConfigSave);

            // Same check on the backup name as in WriteConfig, but here it runs before the method
            // knows whether a config exists.
            if (File.Exists(sConfigSave))
            {
                string sError = string.Format(CultureInfo.InvariantCulture, "An old config file for {0} already exists, please delete it.", tIntegrator.PlatformName);
                throw new ApplicationException(sError);
            }

            XmlTextWriter xmlOldConfigFile = null;
            try
            {
                // Without an existing config there is nothing to clean. The writer stays null, and
                // the finally block only deletes the temp path if it is there.
                if (File.Exists(sFile))
                {
                    File.Move(sFile, sConfigSave);

                    XmlDocument xmlOldConfigFileData = new XmlDocument();

                    xmlOldConfigFile = new XmlTextWriter(sFile, Encoding.UTF8);
                    xmlOldConfigFile.Formatting = Formatting.Indented;
                    xmlOldConfigFile.Indentation = 1;

                    try
                    {
                        // An XmlException is ignored, and the cleanup runs on whatever the
                        // document holds after the load attempt.
                        xmlOldConfigFileData.Load(sConfigSave);
                    }
                    catch (XmlException)
                    {
                    }

                    if (File.Exists(sConfigSave))
                    {
                        if (sCultureName != string.Empty)
                        {
                            RemoveProbingXmlEntry(xmlOldConfigFileData, sName);
                        }

                        // Probing removal and dependentAssembly removal touch different elements,
                        // so their order does not change the result.
                        RemoveDependentAssemblies(xmlOldConfigFileData, sName);
                    }

                    xmlOldConfigFileData.WriteContentTo(xmlOldConfigFile);
                }
            }
            catch (System.Exception exc)
            {
                if (xmlOldConfigFile != null)
                {
                    xmlOldConfigFile.Close();
                }
                File.Delete(sFile);
                if (File.Exists(sConfigSave))
                {
                    File.Copy(sConfigSave, sFile, true);
                }
                throw exc;
            }
            finally
            {
                if (xmlOldConfigFile != null)
                {
                    try
                    {
                        xmlOldConfigFile.Flush();
                    }
                    catch (ObjectDisposedException) { }

                    xmlOldConfigFile.Close();
                }

                if (File.Exists(sConfigSave)) { File.Delete(sConfigSave); }
            }
        }

        /// <summary>
        /// The purpose of this function is to get rid of all the
        /// "dependentAssembly" XML nodes for a specific name. 
        /// This must be done before we rewrite the config file
        /// in order to allow new setting from this installation
        /// to take precidence over the old ones.
        /// </summary>
        private void RemoveDependentAssemblies(XmlDocument xmlDoc, string sName)
        {
            // GetElementsByTagName searches the whole document and returns a live list that
            // shrinks as nodes are removed, which is why the loop below runs backwards.
            XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName("dependentAssembly");
            int len = xmlNodes.Count;

            // Removing the nodes causes the XmlNodeList to become
            // out of synch, so we need to cycle throught the collection
            // in reverse.
            for (int i = len - 1; i > -1; i--)
            {
                XmlNode xmlNode = xmlNodes.Item(i);

                if (xmlNode.NodeType == XmlNodeType.Element)
                {
                    for (int j = 0; j < xmlNode.Attributes.Count; j++)
                    {
                        string sNodeName = xmlNode.Attributes[j].Name;

                        // A node is removed only when its provider attribute equals sName exactly,
                        // with case counted. Entries from other providers, or with no provider
                        // attribute, stay. After a removal the inner loop stops, since that node's
                        // attributes are no longer needed.
                        if (sNodeName.Equals("provider") == true)
                        {
                            if (xmlNode.Attributes[j].Value.Equals(sName))
                            {
                                XmlNode parentNode = xmlNode.ParentNode;
                                parentNode.RemoveChild(xmlNode);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure the configuration/runtime/assemblyBinding chain exists. It then adds a folder
        /// made of a fixed name joined with sName, either to the privatePath of the first probing
        /// element found anywhere in the document or to a new probing element under
        /// assemblyBinding.
        /// </summary>
        private void AddProbingXmlElement(XmlDocument xmlDoc, string sName)
        {
            XmlNode configNode = AddIfNodeDoesNotExist(xmlDoc, "configuration", null);
            XmlNode runtimeNode = AddIfNodeDoesNotExist(xmlDoc, "runtime", configNode);
            XmlNode assemblyBindingNode = AddIfNodeDoesNotExist(xmlDoc, "assemblyBinding", runtimeNode);

            try
            {
                XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName("probing");

                if (xmlNodes.Count > 0)
                {
                    XmlAttributeCollection attributes = xmlNodes[0].Attributes;
                    for (int i = 0; i < attributes.Count; i++)
                    {
                        if (attributes[i].Name == "privatePath")
                        {
                            XmlAttribute attribute = attributes[i];
                            // A semicolon is added only when the path already has text. So "lib"
                            // becomes "lib;" followed by the new folder, while an empty value
                            // becomes just the new folder. A probing element that has attributes
                            // but no privatePath is left unchanged.
                            attribute.Value += (attributes[i].Value.ToString().Length > 0 ? ";" : "") + Path.Combine("Bentley", sName);
                        }
                    }

                    // found but no attributes, so add
                    if (attributes.Count == 0)
                    {
                        XmlElement probingElement = (XmlElement)xmlNodes[0];
                        probingElement.SetAttribute("privatePath", Path.Combine("Bentley", sName));
                        // The xmlns value is copied from assemblyBinding so the element matches
                        // its parent's namespace. If assemblyBinding has no xmlns, GetNamedItem
                        // returns null, the access throws, and the catch below keeps whatever was
                        // set up to that point.
                        probingElement.SetAttribute("xmlns", assemblyBindingNode.Attributes.GetNamedItem("xmlns").Value);
                    }
                }
                else
                {
                    // not found, so add
                    XmlElement probingElement = xmlDoc.CreateElement("probing");
                    probingElement.SetAttribute("privatePath", Path.Combine("Bentley", sName));
                    probingElement.SetAttribute("xmlns", assemblyBindingNode.Attributes.GetNamedItem("xmlns").Value);
                    assemblyBindingNode.AppendChild(probingElement);
                }
            }
            catch (System.Exception) { /* Not critical */ }
        }

        /// <summary>
        /// Takes the privatePath of the first probing element and removes each semicolon-separated
        /// folder whose text ends with sName, ignoring case. The probing element is deleted when no
        /// folders remain.
        /// </summary>
        private void RemoveProbingXmlEntry(XmlDocument xmlDoc, string sName)
        {
            try
            {
                XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName("probing");

                if (xmlNodes.Count > 0)
                {
                    XmlAttributeCollection attributes = xmlNodes[0].Attributes;
                    for (int i = 0; i < attributes.Count; i++)
                    {
                        if (attributes[i].Name == "privatePath")
                        {
                            string[] sFolders = attributes[i].Value.ToString().Split(new char[] { ';' });

                            // find all with matching names and make blank
                            for (int j = 0; j < sFolders.Length; j++)
                            {
                                // The comparison is a suffix match on invariant uppercase text.
                                // For example, with sName "Foo", the value "lib;x\foo;bin" has its
                                // middle entry blanked.
                                if (sFolders[j].ToString().ToUpper(CultureInfo.InvariantCulture).EndsWith(sName.ToUpper(CultureInfo.InvariantCulture)))
                                {
                                    sFolders[j] = string.Empty;
                                }
                            }
                            // write out the results minus any blanks (which effectively deletes those entries)
                            string sResult = string.Empty;
                            // Continuing that example, sResult becomes "lib" and then "lib;bin",
                            // skipping the blank. Empty segments from ";;" are dropped the same
                            // way.
                            for (int j = 0; j < sFolders.Length; j++)
                            {
                                if (sFolders[j].Length > 0)
                                {
                                    if (sResult.Length > 0) { sResult += ";"; }
                                    sResult += sFolders[j];
                                }
                            }
                            if (sResult.Length <= 0)
                            {
                                // RemoveAll also clears the element's attributes, so
                                // attributes.Count falls to zero and the outer loop ends once the
                                // element has been detached.
                                xmlNodes[0].RemoveAll();
                                xmlNodes[0].ParentNode.RemoveChild(xmlNodes[0]);
                            }
                            else
                            {
                                attributes[i].Value = sResult;
                            }
                        }
                    }
                }
            }
            catch (System.Exception) { /* Not critical */ }
        }

        /// <summary>
        /// Puts an XML declaration first when the document lacks one, then returns the
        /// assemblyBinding node, creating configuration, runtime and assemblyBinding as needed.
        /// </summary>
        private XmlNode GetDependentAssembliesParentNode(XmlDocument xmlDoc, string sName, string sCultureName)
        {
            // add XML declaration!
            // This ensures the XML declaration
            //<? xml version="1.0" encoding="utf-8"?>
            // is present in the application configuration file.
            try
            {
                XmlNode FirstNode = xmlDoc.FirstChild;
                // A document whose first child is not a declaration gets one prepended, and an
                // empty document gets one appended. When a declaration is already first, the
                // append throws and the catch keeps the existing declaration.
                if (FirstNode != null && FirstNode.NodeType != XmlNodeType.XmlDeclaration)
                {
                    xmlDoc.PrependChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));
                }
                else
                {
                    xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));
                }
            }
            catch (System.Exception) { /* Not critical */ }

            XmlNode configNode = AddIfNodeDoesNotExist(xmlDoc, "configuration", null);
            XmlNode runtimeNode = AddIfNodeDoesNotExist(xmlDoc, "runtime", configNode);
            XmlNode assemblyBindingNode = AddIfNodeDoesNotExist(xmlDoc, "assemblyBinding", runtimeNode);

            return assemblyBindingNode;
        }

        /// <summary>
        /// Reports whether the first codeBase child that has an href points at an existing file. An
        /// entry with no codeBase, or no href, counts as valid and is kept.
        /// </summary>
        private bool IsValidHrefFile(XmlNode node)
        {
            XmlNodeList codeBaseNodes = node.ChildNodes;

            for (int i = 0; i < codeBaseNodes.Count; i++)
            {
                if (codeBaseNodes[i].Name.Equals("codeBase"))
                {
                    for (int j = 0; j < codeBaseNodes[i].Attributes.Count; j++)
                    {
                        if (codeBaseNodes[i].Attributes[j].Name.Equals("href") == true)
                        {
                            string s = codeBaseNodes[i].Attributes[j].Value.Replace("file:///", string.Empty);
                            return File.Exists(s);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Searches all dependentAssembly elements for invalid
        /// href field values, and removes them if they exist.
        /// </summary>
        private void RemoveInvalidDependentAssemblies(XmlDocument xmlDoc)
        {
            // dependentAssembly elements from every provider are checked, not just those for
            // sName. The backwards loop copes with the live list shrinking as nodes are removed.
            XmlNodeList dependentAssemblyNodes = xmlDoc.GetElementsByTagName("dependentAssembly");
            int len = dependentAssemblyNodes.Count;

            for (int i = len - 1; i > -1; i--)
            {
                XmlNode node = dependentAssemblyNodes.Item(i);

                if (node.NodeType == XmlNodeType.Element)
                {
                    if (IsValidHrefFile(node) == false)
                    {
                        XmlNode parentNode = node.ParentNode;
                        parentNode.RemoveChild(node);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for tagName anywhere in the document, not just under parentNode, and returns the
        /// first match. Only when there is no match is a new element created and appended to
        /// parentNode, or to the document itself when parentNode is null.
        /// </summary>
        private XmlNode AddIfNodeDoesNotExist(XmlDocument xmlDoc, string tagName, XmlNode parentNode)
        {
            XmlNodeList tagNodes = xmlDoc.GetElementsByTagName(tagName);

            if (tagNodes.Count == 0)
            {
                XmlElement newNode = xmlDoc.CreateElement(tagName);

                if (tagName == "assemblyBinding")
                {
                    // A new assemblyBinding gets the assembly-binding namespace as an xmlns
                    // attribute. Other methods copy this value onto the elements they add beneath
                    // it.
                    newNode.SetAttribute("xmlns", "urn:schemas-microsoft-com:asm.v1");
                }

                if (parentNode == null)
                {
                    xmlDoc.AppendChild(newNode);
                }
                else
                {
                    parentNode.AppendChild(newNode);
                }

                return newNode;
            }
            else
            {
                return tagNodes.Item(0);
            }
        }

        /// <summary>
        /// Adds one dependentAssembly entry under assemblyBinding for each signed DLL directly in
        /// sInstallDir. Subfolders are not searched, and files that cannot be loaded are skipped.
        /// </summary>
        private void WriteDependentAssemblies(XmlDocument xmlDoc, string sVersion, string sInstallDir, string sName, string sCultureName)
        {
            // iterate over all DLLs in the path and write out a new configuration file entry for each one
            DateTimeFormatInfo dtfi = new CultureInfo(CultureInfo.CurrentCulture.LCID).DateTimeFormat;
            // A single timestamp in the sortable date pattern is shared by all the entries written
            // in this call.
            string sInstallDate = DateTime.Now.ToString(dtfi.SortableDateTimePattern, CultureInfo.InvariantCulture);

            string[] sFileName = Directory.GetFiles(sInstallDir, "*.dll");
            XmlNode assemblyBindingNode = GetDependentAssembliesParentNode(xmlDoc, sName, sCultureName);

            for (int i = 0; i < sFileName.Length; ++i)
            {
                // DoEvents lets the Windows Forms message loop run between files, so any open
                // window keeps responding during a long folder scan.
                System.Windows.Forms.Application.DoEvents();

                System.Reflection.Assembly asmTemp = null;

                try
                {
                    // ReflectionOnlyLoadFrom reads assembly metadata without running its code. Any
                    // file that fails to load this way is skipped.
                    asmTemp = System.Reflection.Assembly.ReflectionOnlyLoadFrom(sFileName[i]);
                }
                catch (System.Exception)
                {
                    continue;
                }

                int iFirst = asmTemp.FullName.IndexOf(',', 0);
                int iNameEqual = asmTemp.FullName.IndexOf('=', iFirst + 1);
                int iComma = asmTemp.FullName.IndexOf(' ', iNameEqual + 1);
                int iVersionEqual = asmTemp.FullName.IndexOf('=', iComma + 1);
                int iVersionComma = asmTemp.FullName.IndexOf(' ', iVersionEqual + 1);
                int iTokenEqual = asmTemp.FullName.IndexOf('=', iVersionComma + 1);

                string sAsmName = asmTemp.FullName.Substring(0, iFirst);
                string sAsmPubToken = asmTemp.FullName.Substring(iTokenEqual + 1, asmTemp.FullName.Length - iTokenEqual - 1);
                string sAsmVersion = asmTemp.FullName.Substring(iNameEqual + 1, iComma - iNameEqual - 2);

                // do not add the null installation files
                if (sAsmPubToken.Equals("null") == false)
                {
                    XmlElement newDependentAssemblyNode = xmlDoc.CreateElement("dependentAssembly");
                    newDependentAssemblyNode.SetAttribute("xmlns", assemblyBindingNode.Attributes.GetNamedItem("xmlns").Value);
                    // RemoveDependentAssemblies later matches this provider attribute to remove
                    // these entries.
                    newDependentAssemblyNode.SetAttribute("provider", sName);
                    if (sVersion.Length > 0)
                    {
                        newDependentAssemblyNode.SetAttribute("version", sVersion);
                    }
                    newDependentAssemblyNode.SetAttribute("installDate", sInstallDate);

                    XmlElement assemblyIdentityNode = xmlDoc.CreateElement("assemblyIdentity");
                    assemblyIdentityNode.SetAttribute("name", sAsmName);
                    assemblyIdentityNode.SetAttribute("publicKeyToken", sAsmPubToken);

                    XmlElement codeBaseNode = xmlDoc.CreateElement("codeBase");
                    codeBaseNode.SetAttribute("version", sAsmVersion);
                    // CodeBase is the DLL's file URI, which IsValidHrefFile later turns back into
                    // a path to check.
                    codeBaseNode.SetAttribute("href", asmTemp.CodeBase);

                    newDependentAssemblyNode.AppendChild(assemblyIdentityNode);
                    newDependentAssemblyNode.AppendChild(codeBaseNode);
                    assemblyBindingNode.AppendChild(newDependentAssemblyNode);
                }

            }
        }

        /// <summary>
        /// Makes sure configuration/runtime exist, then adds NetFx40_LegacySecurityPolicy with
        /// enabled="true" under runtime, unless such an element already exists anywhere in the
        /// document.
        /// </summary>
        private void AddLegacySecurityPolicy(XmlDocument xmlDoc)
        {
            XmlNode configNode = AddIfNodeDoesNotExist(xmlDoc, "configuration", null);
            XmlNode runtimeNode = AddIfNodeDoesNotExist(xmlDoc, "runtime", configNode);
            
            XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName("NetFx40_LegacySecurityPolicy");

            if (xmlNodes.Count == 0)
            {
                XmlElement securityNode = xmlDoc.CreateElement("NetFx40_LegacySecurityPolicy");
                securityNode.SetAttribute("enabled", "true");
                runtimeNode.AppendChild(securityNode);
            }
        }
    }
}
