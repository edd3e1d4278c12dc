/*
 * Reads EC instances from an XML file in which each child of the root element wraps one serialized
 * instance, and deserializes that child's inner XML against the given schema. Both methods return
 * null for a null or empty path, a missing file or a null schema. They create their result list
 * only when needed, so null also means nothing was deserialized. Errors from loading the XML
 * document are not caught; only failures while deserializing a single node are handled. The
 * instance reader logs a failed node and moves on, while the relationship reader logs and then
 * throws, stopping at the first bad node.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.IModelToolkit.DgnUtilities
{
    internal class IModelECInstance
    {

        internal static List<Bentley.ECObjects.Instance.IECInstance> LocateECInstancesFromXMLFile(String instanceFullPath, IECSchema ecSchema) 
		{
			if (instanceFullPath == null || instanceFullPath == string.Empty)
				return null;

			// make sure the instance xml file exists
			if (false == System.IO.File.Exists (instanceFullPath))
				return null;

			if (ecSchema == null) 
				return null;

			System.Exception caughtException = null;

			List<Bentley.ECObjects.Instance.IECInstance> ecInstances = null;
			Bentley.ECObjects.Instance.IECInstance ecInstance = null;

			caughtException = null;
			ecInstances = null;

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument ();
			// With no resolver, the document does not fetch external resources, such as DTDs or
			// entities, that the file refers to.
			doc.XmlResolver = null;
			doc.Load (instanceFullPath);
			foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
			{
				// Only the node's inner XML is passed, so the child element is a wrapper and its
				// content is the instance.
				ECInstanceXmlStringReader reader = new Bentley.ECObjects.XML.ECInstanceXmlStringReader (ecSchema, node.InnerXml);
				try
				{
					ecInstance = reader.Deserialize ();
					if (ecInstance != null)
					{
						if (ecInstances == null) 
							ecInstances = new List<Bentley.ECObjects.Instance.IECInstance> ();

						ecInstances.Add (ecInstance);
					}
				}
				catch(System.Exception exc)
				{
					caughtException = exc;

					String errorMsg;
					errorMsg = string.Format ("ERROR: Failed to reading ECInstance: {0} ; {1}", ecSchema.Name, node.Name);
					DgnUtilitiesLogger.Log.trace(errorMsg);

					if (caughtException != null)
					{
						DgnUtilitiesLogger.Log.trace(caughtException.Message);
						DgnUtilitiesLogger.Log.trace(caughtException.StackTrace);
					}
				}
			}

			// Null when the root has no children, or when every node failed or deserialized to
			// null.
			return ecInstances;
		}//LocateECInstancesFromXMLFile

		internal static List<Bentley.ECObjects.Instance.IECRelationshipInstance> LocateECRelationshipInstancesFromXMLFile(String instanceFullPath, IECSchema ecSchema) 
		{
			if (instanceFullPath == null || instanceFullPath == string.Empty)
				return null;

			// make sure the instance xml file exists
			if (false == System.IO.File.Exists (instanceFullPath))
				return null;

			if (ecSchema == null) 
				return null;

			System.Exception caughtException = null;

			List<Bentley.ECObjects.Instance.IECRelationshipInstance> ecRelInstances = null;
			Bentley.ECObjects.Instance.IECInstance ecInstance = null;
			Bentley.ECObjects.Instance.IECRelationshipInstance ecRelInstance = null;


			caughtException = null;
			ecRelInstances = null;

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument ();
			doc.XmlResolver = null;
			doc.Load (instanceFullPath);
			foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
			{
				ECInstanceXmlStringReader reader = new Bentley.ECObjects.XML.ECInstanceXmlStringReader (ecSchema, node.InnerXml);
				try
				{
					ecInstance = reader.Deserialize ();
					if (ecInstance != null)
					{
						// The list is created on the first non-null instance even if that instance
						// is not a relationship, so a file of plain instances yields an empty list
						// rather than null.
						if (ecRelInstances == null)
							ecRelInstances = new List<Bentley.ECObjects.Instance.IECRelationshipInstance> ();
							
						ecRelInstance = ecInstance as Bentley.ECObjects.Instance.IECRelationshipInstance;
						if (ecRelInstance != null)
							ecRelInstances.Add (ecRelInstance);
					}
				}
				catch(System.Exception exc)
				{
					caughtException = exc;

					String errorMsg;
                    errorMsg = String.Format(DgnUtilitiesLogger.GetLocalizedString("FailedReadingECInstance"), ecSchema.Name, node.Name);

                    DgnUtilitiesLogger.Log.trace (errorMsg);

					if (caughtException != null)
					{
						DgnUtilitiesLogger.Log.trace (caughtException.Message);
						DgnUtilitiesLogger.Log.trace (caughtException.StackTrace);

						// Throws whatever ThrowingPolicy.Apply returns for a new exception that
						// carries only the message, so the original stack trace survives only in
						// the log lines above.
						throw Bentley.Exceptions.ThrowingPolicy.Apply (new Exception (caughtException.Message));
					}
				}
			}

			return ecRelInstances;
		}//LocateECRelationshipInstancesFromXMLFile

    }//class IModelECInstance

}//namespace Bentley.IModelToolkit.DgnUtilities
