/*
 * Keeps an in-memory list of document messages and saves or loads it as XML through
 * DataStructure.XML. The XmlSerializer reaches the private list only through the Messages array
 * property: its getter copies the list out and its setter refills the list. Callers select
 * messages by index and then delete the selected ones. The selection flag is not serialized, so it
 * is lost after a save and a load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using AltaNex.NET.DataStructure;
using log4net;

namespace AltaNex.NET
{
    public class DocMessage
    {
        [XmlAttribute("Sender")]
        public string Sender = string.Empty;

        [XmlAttribute("Receiver")]
        public string Receiver = string.Empty;

        [XmlAttribute("SendTime")]
        public string SendTime = string.Empty;

        [XmlAttribute("DocumentName")]
        public string DocumentName = string.Empty;

        [XmlAttribute("Message")]
        public string Message = string.Empty;

        /// <summary>
        /// Marks a message for DeleteSelectedMessages; it is excluded from XML, so it exists only
        /// in memory.
        /// </summary>
        [XmlIgnore]
        public bool Selected = false;

        public DocMessage()
        {
            
        }

        public DocMessage(string senderArg, string receiverArg, string sendTimeArg, string documentNameArg, string messageArg)
        {
            Sender = senderArg;
            Receiver = receiverArg;
            SendTime = sendTimeArg;
            DocumentName = documentNameArg;
            Message = messageArg;
        }
    }
    
    [XmlRoot("DocMessages")]
    public class DocMessages
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DocMessages));
        
        private List<DocMessage> _docMessages = new List<DocMessage>();

        public DocMessages()
        {
        }

        [XmlArray("Messages")]
        public DocMessage[] Messages
        {
            // Copies the list into a new array of the same message references, so resizing the
            // array leaves the collection alone, but editing a message changes it.
            get
            {
                int index = 0;
                DocMessage[] masterMessages = new DocMessage[this._docMessages.Count];
                foreach (DocMessage m in this._docMessages)
                {
                    masterMessages[index] = m;
                    index++;
                }
                return masterMessages;
            }
            set
            {
                // A null assignment leaves the current messages untouched; any other array
                // replaces the list's contents in order.
                if (value == null)
                {
                    return;
                }
                this._docMessages.Clear();
                DocMessage[] msgs = value;
                for (int i = 0; i < msgs.Length; i++)
                {
                    DocMessage m = msgs[i];
                    this._docMessages.Add(m);
                }
            }
        }

        /// <summary>
        /// Returns an empty collection when the file doesn't exist; nothing here catches an
        /// exception from Deserialize, so it reaches the caller.
        /// </summary>
        public static DocMessages LoadMessages(string pathArg)
        {
            DocMessages messages = new DocMessages();
            if (File.Exists(pathArg))
                DataStructure.XML.Deserialize<DocMessages>(pathArg, ref messages);
            
            return messages;
        }

        public static void SaveMessageToKmf(string fullFileNameArg, string senderArg, string receiverArg, string sendTimeArg, string documentNameArg, string messageArg)
        {
            DocMessage msg = new DocMessage(senderArg, receiverArg, sendTimeArg, documentNameArg, messageArg);
            SaveMessageToKmf(fullFileNameArg, msg);
        }

        /// <summary>
        /// Builds a collection holding only this message and saves it, so the file ends up with
        /// exactly one message: two calls on the same path keep only the second message. Returns
        /// the SaveToKmf code.
        /// </summary>
        public static int SaveMessageToKmf(string fullFileNameArg, DocMessage docMessageArg)
        {
            DocMessages messages = new DocMessages();
            messages.AddMessage(docMessageArg);
            return messages.SaveToKmf(fullFileNameArg);
        }

        public void AddMessage(DocMessage messageArg)
        {
            this._docMessages.Add(messageArg);
        }

        public void DeleteSelectedMessages()
        {
            // Builds a new list of the unselected messages and swaps it in, so the list being
            // enumerated is never changed.
            List<DocMessage> remainingMessages = new List<DocMessage>();
            foreach (DocMessage docMessage in _docMessages)
            {
                if ( ! docMessage.Selected )
                    remainingMessages.Add(docMessage);
            }
            _docMessages = remainingMessages;
        }

        public void DeleteAllMessages()
        {
            this._docMessages.Clear();
        }

        public void SelectMessage(int messageIndex)
        {
            // An index outside 0..Count-1 makes the List indexer throw
            // ArgumentOutOfRangeException.
            _docMessages[messageIndex].Selected = true;
        }

        public int SaveToKmf(string fullFileNameArg)
        {
            try
            {
                // The existing file is removed first, so the serializer writes a fresh file; if
                // serialization then fails, the previous file is already gone.
                if (File.Exists(fullFileNameArg))
                    File.Delete(fullFileNameArg);

                DataStructure.XML.Serialize<DocMessages>(fullFileNameArg, this);
                // Returns 1 on success and -1 after logging any exception, so callers check the
                // code instead of catching.
                return 1;
            }
            catch (Exception e)
            {
                log.Fatal("SaveToKmf fout", e); 
                return -1;
            }
        }
    }
}
