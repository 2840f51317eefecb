// Stand-in for Oracle Simphony Transaction Services (a POS host that can't be had here). It takes a SOAP POST
// with a SOAPAction header and answers an envelope whose Body holds {first Body element}Response, in the same
// namespace, with nothing in it: it keeps no checks, menus or totals. Anything else gets a soap:Fault (500).
using System.Net;
using System.Xml;

namespace StandIns
{
    public class SimphonyStandIn
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        public string Handle(HttpListenerRequest request, string body, out int status, out string contentType)
        {
            contentType = "text/xml; charset=utf-8";
            status = 500;
            if (request.HttpMethod != "POST")
                return Fault("the Simphony stand-in takes only POST");
            if (string.IsNullOrEmpty(request.Headers["SOAPAction"]))
                return Fault("the SOAPAction header is missing");

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(body);
            }
            catch (XmlException ex)
            {
                return Fault("the body is not XML: " + ex.Message);
            }

            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("soap", SoapNamespace);
            XmlElement operation = doc.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
            if (operation == null)
                return Fault("the body is not a SOAP envelope with an element in its Body");

            XmlDocument answer = Envelope();
            answer.DocumentElement.FirstChild.AppendChild(answer.CreateElement(operation.LocalName + "Response", operation.NamespaceURI));
            status = 200;
            return answer.OuterXml;
        }

        private static XmlDocument Envelope()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("soap", "Envelope", SoapNamespace))
               .AppendChild(doc.CreateElement("soap", "Body", SoapNamespace));
            return doc;
        }

        private static string Fault(string why)
        {
            XmlDocument doc = Envelope();
            XmlNode fault = doc.DocumentElement.FirstChild.AppendChild(doc.CreateElement("soap", "Fault", SoapNamespace));
            fault.AppendChild(doc.CreateElement("faultcode")).InnerText = "soap:Client";
            fault.AppendChild(doc.CreateElement("faultstring")).InnerText = why;
            return doc.OuterXml;
        }
    }
}
