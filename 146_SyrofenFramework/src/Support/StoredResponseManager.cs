/*
 * Keeps one process-wide table that maps each prompt key to the answer stored for that prompt, and
 * saves and loads it as XML. Current creates the single instance on first use. Write emits a
 * PromptResponses element that carries a count, plus one PromptResponse child per entry with the
 * key and answer written by enum name. Read parses those names back and adds them to whatever the
 * table already holds.
 */
namespace Syrofen.Framework.Support {
	using System;
	using System.Collections;

	using Syrofen.Support.Storage;
	using Syrofen.Support.User;

	public class StoredResponseManager : IStorageAtom {
		private static StoredResponseManager m_Instance;
		private IDictionary m_StoredResponses = new Hashtable();

		private StoredResponseManager() {}

		public static StoredResponseManager Current {
			get {
				if (m_Instance == null) {
					m_Instance = new StoredResponseManager();
				}
				return m_Instance;
			}
		}

		public bool HasStoredResponse(PromptKey key) {
			return m_StoredResponses.Contains( key );
		}

		/// <summary>
		/// Returns MessageHandlerResult.Unknown when no answer is stored for the key.
		/// </summary>
		public MessageHandlerResult StoredResponse(PromptKey key) {
			object objectResult = m_StoredResponses[key];
			if (objectResult != null) {
				return (MessageHandlerResult)objectResult;
			}
			return MessageHandlerResult.Unknown;
		}

		public void SetStoredResponse(PromptKey key, MessageHandlerResult result) {
			m_StoredResponses[key] = result;
		}

		public void ClearStoredResponse(PromptKey key) {
			if (HasStoredResponse(key)) {
				m_StoredResponses.Remove( key );
			}
		}

		public void Clear() {
			m_StoredResponses.Clear();
		}

		/// <summary>
		/// Exposes the live table, so changes made through it alter the stored answers directly.
		/// </summary>
		public IDictionary StoredResponses {
			get { return m_StoredResponses; }
		}

		public int Count {
			get { return m_StoredResponses.Count; }
		}

		#region IStorageAtom Members

		public void Write(IStorageWriteStream astream) {
			IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;

			xmlStream.WriteStartElement("PromptResponses");
			xmlStream.WriteAttribute( "PromptResponseCount", m_StoredResponses.Count );

			foreach (DictionaryEntry storedResponse in m_StoredResponses) {
				xmlStream.WriteStartElement( "PromptResponse" );
				xmlStream.WriteAttribute( "PromptKey", storedResponse.Key.ToString() );
				xmlStream.WriteAttribute( "PromptResponse", storedResponse.Value.ToString() );
				xmlStream.WriteEndElement();
			}

			xmlStream.WriteEndElement();
		}

		public void Read(IStorageReadStream astream, int aiVersion) {
			IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

			int storedResponseCount = 0;
			// Version 1 data carries no count, so nothing is read and the table is left as it was.
			if (aiVersion > 1) {
				xmlStream.NextContentNode();
				storedResponseCount = xmlStream.ReadIntAttribute( "PromptResponseCount", 0 );
			}

			for (int i = 0; i < storedResponseCount; i++) {
				xmlStream.NextContentNode();
				string promptKeyString = xmlStream.ReadStringAttribute( "PromptKey" );
				string promptResponseString = xmlStream.ReadStringAttribute( "PromptResponse" );

				// Enum.Parse throws on a name that is not a member. An entry whose key parses to
				// Undefined is dropped without its answer being parsed.
				PromptKey promptKey = (PromptKey)Enum.Parse( typeof(PromptKey), promptKeyString );
				if (promptKey != PromptKey.Undefined) {
					MessageHandlerResult messageHandlerResult = (MessageHandlerResult)Enum.Parse( typeof(MessageHandlerResult), promptResponseString );

					m_StoredResponses[promptKey] = messageHandlerResult;
				}
			}

            // When at least one entry was read, the stream is advanced one more node past the last
            // entry.
            if (storedResponseCount > 0) {
                xmlStream.NextContentNode();
            }
		}

		public string Name {
			get { return "PromptResponses"; }
		}

		#endregion
	}
}
