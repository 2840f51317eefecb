/*
 * Static helpers covering a text-file store keyed by name under DumpDirectory, XML loading and
 * section extraction, namespace stripping, a JSON serializer configuration, word wrapping and a
 * synchronous HTTP POST. DumpToFile and LoadFromFile work over the same static directory: the
 * first writes text under a key, and the second reads it back after optionally deleting it if it
 * is older than a cutoff. The XML and HTTP helpers let their failures reach the caller as
 * exceptions, and HandleException always throws.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Xml.Linq;
using System.Linq;
using SMART.WiSDoM.BI.Utility;
using Newtonsoft.Json;

namespace SMART.WiSDoM.BI.Model.SimphonyObjects
{
    public class SimphonyTransactionServices_utility
    {
        /// <summary>
        /// Static, so one value is shared by every caller in the process; null or empty makes
        /// DumpDirectory fall back to Environment.CurrentDirectory, so assigning "" restores that
        /// fallback.
        /// </summary>
        static string _dump_directory = null;
        public static string DumpDirectory
        {
            get
            {
                return String.IsNullOrEmpty(_dump_directory) ? Environment.CurrentDirectory : _dump_directory;
            }
            set
            {
                _dump_directory = value;
            }
        }
        /// <summary>
        /// Both XML overloads write the node's OuterXml text through the string overload.
        /// </summary>
        public static void DumpToFile(string key, XmlDocument doc)
        {
            DumpToFile(key, doc.OuterXml);
        }

        public static void DumpToFile(string key, XmlNode doc)
        {
            DumpToFile(key, doc.OuterXml);
        }

        public static void DumpToFile(string key, string contents)
        {
            // The key is appended after a "/" as given. Only DumpDirectory itself is created, so a
            // key such as "a/b.xml" needs folder "a" to exist already, or WriteAllText throws
            // DirectoryNotFoundException.
            string path = String.Format("{0}/{1}", DumpDirectory, key);
            if (!Directory.Exists(DumpDirectory)) Directory.CreateDirectory(DumpDirectory);
            // Any existing file with the same key is removed before the new contents are written.
            if (File.Exists(path)) File.Delete(path);
            File.WriteAllText(path, contents);
        }

        /// <summary>
        /// Without a cutoff, any existing file is returned regardless of age. With one, a file
        /// created before the cutoff is deleted and the call then throws FileNotFoundException
        /// carrying the key. Example: cutoff = now minus one hour and a file created two hours ago.
        /// GetCreationTime returns local time, so the cutoff must be local time for the comparison
        /// to be meaningful.
        /// </summary>
        public static string LoadFromFile(string key, DateTime? cutoffdate = null)
        {
            string path = String.Format("{0}/{1}", DumpDirectory, key);
            if (!Directory.Exists(DumpDirectory)) Directory.CreateDirectory(DumpDirectory);

            // if file is older than the specified cutoff date, we just remove it
            if (File.Exists(path) && cutoffdate.HasValue)
                if (File.GetCreationTime(path) < cutoffdate.Value)
                    File.Delete(path);

            if (!File.Exists(path))
                throw new FileNotFoundException("File not found.", key);

            return File.ReadAllText(path);
        }

        public const string DATE_FORMAT_STRING_JSON = "yyyy-MM-ddTHH:mm:ss";
        public const string DATE_FORMAT_STRING_JSON_ZULU = "yyyy-MM-ddTHH:mm:ssZ";

        /// <summary>
        /// Returns a new settings object on each read, so changing one instance never affects other
        /// callers. DateParseHandling.None keeps date-like strings as plain strings when reading,
        /// and DateTime values are written without fractional seconds or zone.
        /// </summary>
        public static JsonSerializerSettings JSON_SERIALIZER_SETTINGS
        {
            get
            {
                return new JsonSerializerSettings()
                {
                    DateFormatString = DATE_FORMAT_STRING_JSON,
                    Formatting = Newtonsoft.Json.Formatting.None,
                    DateParseHandling = DateParseHandling.None
                };
            }
        }

        /// <summary>
        /// If xpath matches nothing, SelectSingleNode yields null and the OuterXml access throws
        /// NullReferenceException, which is rethrown unchanged. The result is re-parsed from text,
        /// so edits to it never reach the source document.
        /// </summary>
        public static XmlDocument GetSectionDocument(XmlDocument document, string xpath)
        {
            XmlDocument psc_document = null;
            try
            {
                XmlNode psc_node = document.SelectSingleNode(xpath);
                String psc_xml = psc_node.OuterXml;
                psc_document = new XmlDocument();
                psc_document.LoadXml(psc_xml);
                return psc_document;
            }
            catch
            {

                throw;
            }
        }

        // https://stackoverflow.com/questions/732018/strip-phpxml-response-of-all-the-namespaces-using-xslt
        // To get rid of the namespaces in XML
        public static string RemoveAllNamespaces(string xmlDocument)
        {
            // Convert.ToString on an XElement gives its indented ToString form. For example,
            // a:root containing a:x with text 1, whose xmlns:a declaration is dropped, comes out
            // as root containing x with text 1.
            XElement xmlDocumentWithoutNs = RemoveAllNamespaces(XElement.Parse(xmlDocument));

            return Convert.ToString(xmlDocumentWithoutNs);
        }

        //Core recursion function
        private static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            XElement xElement = null;
            // Leaf element: keeps its local name, text value and non-declaration attributes by
            // local name. Two attributes sharing a local name across namespaces make Add throw.
            if (!xmlDocument.HasElements)
            {
                xElement = new XElement(xmlDocument.Name.LocalName);
                xElement.Value = xmlDocument.Value;

                foreach (XAttribute attribute in xmlDocument.Attributes().Where(a => !a.IsNamespaceDeclaration))
                    xElement.Add(new XAttribute(attribute.Name.LocalName, attribute.Value));

                return xElement;
            }
            // Elements with children keep only their recursively stripped child elements; their
            // own attributes, and any text or comments mixed between the children, are dropped.
            return new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(el => RemoveAllNamespaces(el)));
        }

        public static XmlDocument LoadXMLDocument(String xml_content)
        {
            XmlDocument psc_document = null;
            try
            {
                psc_document = new XmlDocument();
                // Malformed content makes LoadXml throw XmlException, which reaches the caller
                // unchanged.
                psc_document.LoadXml(xml_content);
                return psc_document;
            }
            catch
            {

                throw;
            }
        }

        /// <summary>
        /// Every path ends in throw ex, so the method never returns a value; the caller receives
        /// the same exception object with its stack trace restarted here.
        /// </summary>
        public static bool HandleException(Exception ex)
        {
            WebException webexception = ex as WebException;
            if (webexception != null)
            {
                if (webexception.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse response = (HttpWebResponse)webexception.Response;
                    if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        String content;
                        // For an HTTP 500 protocol error, the response body is read into a local
                        // only; disposing the reader also closes the response stream.
                        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                            content = sr.ReadToEnd();
                    }
                }
            }

            throw ex;
        }

        /// <summary>
        /// Text is trimmed and split on '\n', then words are packed into entries while temp.Length
        /// + word.Length &lt; maxCharCount; temp carries a leading space. Example with limit 10 and
        /// "hello world": " hello" is 6, and 6+5 is not below 10, so the result is "hello",
        /// "world". A first word that reaches the limit alone adds an empty entry before it and
        /// stays whole. With addEmptyLine, "" follows every input line, the last included.
        /// </summary>
        public static List<string> SentenceSplitter(string fullText, int maxCharCount, bool addEmptyLine)
        {

            var temp = "";
            var result = new List<string>();

            // split the initial string into lines first
            string[] textLines = fullText.Trim().Split('\n');

            // then split each line into words and,
            // until the character limit is hit,
            // keep adding words to a temporary string
            foreach (var t in textLines)
            {
                var words = t.Split(' ');
                foreach (var word in words)
                {
                    if ((temp.Length + word.Length) < maxCharCount)
                    {
                        temp += " " + word;
                    }
                    else
                    {
                        // when the character limit would be reached,
                        // then add the current string to the final array
                        // and start a new temporary string for the current line
                        result.Add(temp.Trim());
                        temp = word;
                    }
                }
                result.Add(temp.Trim());

                //cont. when a line has finished,
                //repeat all this for the next line
                temp = "";

                if (addEmptyLine)
                {
                    result.Add(temp);
                }
            }
            return result;
        }

        // https://stackoverflow.com/questions/2859790/the-request-was-aborted-could-not-create-ssl-tls-secure-channel
        public static WebClient NEW_WEBCLIENT_OBJECT(bool use_extra_setting = false)
        {
            // SecurityProtocol is process-wide: assigning Tls12 replaces any other enabled
            // protocols for all later connections, and it stays set even when later calls pass
            // false.
            if (use_extra_setting)
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            }

            return new WebClient();
        }

        public static string ExecuteApiRequest_SYNC(String callURL, Dictionary<String, String> _header, String _data, bool use_extra_setting = false)
        {
            try
            {
                var out_string = string.Empty;

                using (WebClient client = SimphonyTransactionServices_utility.NEW_WEBCLIENT_OBJECT(use_extra_setting))
                {
                    if (_header != null)
                        foreach (String key in _header.Keys)
                        {
                            client.Headers.Add(key, _header[key]);
                        }

                    // A null _data makes GetBytes throw ArgumentNullException. The response is
                    // decoded as UTF-8 whatever charset the server reports, and an error status
                    // from UploadData surfaces as a WebException.
                    byte[] buffer = Encoding.UTF8.GetBytes(_data);

                    byte[] resp = client.UploadData(callURL, "POST", buffer);
                    out_string = Encoding.UTF8.GetString(resp);
                }
                return out_string;
            }
            catch
            {
                throw;
            }
        }
    }
}
