/*
 * Loads the message texts from every XML file in a configured directory into one in-memory
 * dictionary on the first lookup. It then resolves texts by add-on code, form name, message id and
 * language, falling back step by step when a text is missing. Setting the directory clears the
 * cache, so the next lookup reloads. Setting and loading use the same lock, so a reload cannot
 * interleave with a reset. All public getters route to one shared lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace CALLAZA.Base
{
    /// <summary>
    /// Texty sprav podla kodu add-onu, formulara (triedy), id spravy a jazyka. Spravy su v adresari
    /// AddOn/Messages, jeden subor *.xml za formular (format: /work/notes/contract-messages.md):
    /// &lt;messages addon="MJ" form="CALLAZA_FZCIS"&gt;&lt;msg id="..." lng="SK"&gt;text&lt;/msg&gt;...&lt;/messages&gt;
    /// </summary>
    public static class CALLAZA_Lang
    {
        #region | M E M B E R |

        /// <summary>
        /// While this is empty, loading produces an empty dictionary, so every lookup returns the
        /// "form.id" fallback.
        /// </summary>
        private static string callaza_i_sMessagesDirectory = "";
        private static string callaza_i_sMessagesLng = "SK";
        /// <summary>
        /// Null means the messages are not loaded yet. The next lookup builds and stores the
        /// dictionary.
        /// </summary>
        private static Dictionary<string, string> callaza_i_htMessages = null;
        private static readonly object callaza_i_oLock = new object();

        #endregion

        #region | P R O P E R T I E S |

        /// <summary>jazyk sprav a menu: SK, CZ, EN</summary>
        public static string CALLAZA_p_MessagesLng
        {
            get { return callaza_i_sMessagesLng; }
            // Null resets the language to SK. An empty string is stored as given, and lookups then
            // match nothing for it and fall through to EN.
            set { callaza_i_sMessagesLng = value ?? "SK"; }
        }

        #endregion

        #region | M E T H O D S |

        internal static void CALLAZA_m_SetMessagesDirectory(string callaza_a_sDirectory)
        {
            lock (callaza_i_oLock)
            {
                callaza_i_sMessagesDirectory = callaza_a_sDirectory ?? "";
                // Dropping the cache makes the next lookup read the files from the new directory.
                callaza_i_htMessages = null;
            }
        }

        public static string CALLAZA_m_GetErrMsgForm(string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sMsgID, string callaza_a_sLng = null)
        {
            return CALLAZA_m_GetMsg(callaza_a_sAddOnCode, callaza_a_sFormName, callaza_a_sMsgID, callaza_a_sLng);
        }

        public static string CALLAZA_m_GetErrMsgBusiness(string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sMsgID, string callaza_a_sLng = null)
        {
            return CALLAZA_m_GetMsg(callaza_a_sAddOnCode, callaza_a_sFormName, callaza_a_sMsgID, callaza_a_sLng);
        }

        public static string CALLAZA_m_GetErrMsgMenu(string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sMsgID, string callaza_a_sLng = null)
        {
            return CALLAZA_m_GetMsg(callaza_a_sAddOnCode, callaza_a_sFormName, callaza_a_sMsgID, callaza_a_sLng);
        }

        /// <summary>spravy zakladu (bez kodu add-onu)</summary>
        public static string CALLAZA_m_GetErrMsgBaseBusiness(string callaza_a_sFormName, string callaza_a_sMsgID, string callaza_a_sLng = null)
        {
            return CALLAZA_m_GetMsg("", callaza_a_sFormName, callaza_a_sMsgID, callaza_a_sLng);
        }

        /// <summary>
        /// Hlada text v jazyku (inak EN, SK, hocijaky) najprv pre kod add-onu, potom spolocny (bez kodu).
        /// Sprava, ktora nie je, vrati "formular.id".
        /// </summary>
        private static string CALLAZA_m_GetMsg(string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sMsgID, string callaza_a_sLng)
        {
            Dictionary<string, string> callaza_loc_htMessages = CALLAZA_m_Messages();
            string callaza_loc_sLng = string.IsNullOrEmpty(callaza_a_sLng) ? callaza_i_sMessagesLng : callaza_a_sLng;
            string callaza_loc_sText;
            foreach (string callaza_loc_sAddOn in new string[] { callaza_a_sAddOnCode ?? "", "" })
            {
                foreach (string callaza_loc_sTryLng in new string[] { callaza_loc_sLng, "EN", "SK", "*" })
                {
                    if (callaza_loc_htMessages.TryGetValue(CALLAZA_m_Key(callaza_loc_sAddOn, callaza_a_sFormName, callaza_a_sMsgID, callaza_loc_sTryLng), out callaza_loc_sText))
                        return callaza_loc_sText;
                }
            }
            // When nothing matches, form "F1" with id "7" returns "F1.7".
            return callaza_a_sFormName + "." + callaza_a_sMsgID;
        }

        private static string CALLAZA_m_Key(string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sMsgID, string callaza_a_sLng)
        {
            // Upper-casing makes all four parts case-insensitive, and null parts become empty. The
            // lookup in CALLAZA_m_GetMsg and the keys built while loading must both come from this
            // method so they match.
            return ((callaza_a_sAddOnCode ?? "") + "|" + (callaza_a_sFormName ?? "") + "|" + (callaza_a_sMsgID ?? "") + "|" + callaza_a_sLng).ToUpperInvariant();
        }

        /// <summary>nacita vsetky subory sprav (raz)</summary>
        private static Dictionary<string, string> CALLAZA_m_Messages()
        {
            lock (callaza_i_oLock)
            {
                // The files are read only once. Later changes on disk are not seen until the
                // directory is set again.
                if (callaza_i_htMessages != null) return callaza_i_htMessages;
                Dictionary<string, string> callaza_loc_htMessages = new Dictionary<string, string>();
                if (callaza_i_sMessagesDirectory != "" && Directory.Exists(callaza_i_sMessagesDirectory))
                {
                    string[] callaza_loc_aFiles = Directory.GetFiles(callaza_i_sMessagesDirectory, "*.xml");
                    // Ordinal sorting fixes the file order. When two files define the same key,
                    // the later file's text wins.
                    Array.Sort(callaza_loc_aFiles, StringComparer.Ordinal);
                    foreach (string callaza_loc_sFile in callaza_loc_aFiles)
                    {
                        XmlDocument callaza_loc_xml = new XmlDocument();
                        // A file that fails to load throws out of this method before the cache is
                        // assigned, so the cache stays null and the next lookup tries again.
                        callaza_loc_xml.Load(callaza_loc_sFile);
                        XmlElement callaza_loc_xRoot = callaza_loc_xml.DocumentElement;
                        // Only direct "msg" children of the root element are read.
                        foreach (XmlNode callaza_loc_xNode in callaza_loc_xRoot.SelectNodes("msg"))
                        {
                            XmlElement callaza_loc_xMsg = (XmlElement)callaza_loc_xNode;
                            string callaza_loc_sAddOn = CALLAZA_m_Attr(callaza_loc_xMsg, callaza_loc_xRoot, "addon");
                            string callaza_loc_sForm = CALLAZA_m_Attr(callaza_loc_xMsg, callaza_loc_xRoot, "form");
                            // The id comes only from the msg element, never from the root. Missing
                            // attributes give empty parts in the key.
                            string callaza_loc_sKey = CALLAZA_m_Key(callaza_loc_sAddOn, callaza_loc_sForm, callaza_loc_xMsg.GetAttribute("id"), CALLAZA_m_Attr(callaza_loc_xMsg, callaza_loc_xRoot, "lng"));
                            callaza_loc_htMessages[callaza_loc_sKey] = callaza_loc_xMsg.InnerText;
                            // prvy text spravy v hocijakom jazyku
                            string callaza_loc_sAny = CALLAZA_m_Key(callaza_loc_sAddOn, callaza_loc_sForm, callaza_loc_xMsg.GetAttribute("id"), "*");
                            // Because files are sorted and nodes are read in document order, the
                            // "*" entry is deterministic: it is the first text for that message in
                            // the earliest file.
                            if (!callaza_loc_htMessages.ContainsKey(callaza_loc_sAny)) callaza_loc_htMessages[callaza_loc_sAny] = callaza_loc_xMsg.InnerText;
                        }
                    }
                }
                callaza_i_htMessages = callaza_loc_htMessages;
                return callaza_i_htMessages;
            }
        }

        /// <summary>atribut spravy, inak atribut korena suboru</summary>
        private static string CALLAZA_m_Attr(XmlElement callaza_a_xMsg, XmlElement callaza_a_xRoot, string callaza_a_sName)
        {
            // HasAttribute tells a missing attribute from an empty one. An empty attribute on the
            // message overrides the root value instead of inheriting it.
            if (callaza_a_xMsg.HasAttribute(callaza_a_sName)) return callaza_a_xMsg.GetAttribute(callaza_a_sName);
            return callaza_a_xRoot.GetAttribute(callaza_a_sName);
        }

        #endregion
    }
}
