/*
 * Sends signed HTTP requests to a payment gateway and defines the JSON shapes exchanged with it.
 * PayGlobe_Init serializes a PayGlobeBody_Init, hashes that body into a digest header, signs host,
 * date, request target and digest with HMAC-SHA256 under the secret key, and POSTs to the init
 * endpoint. PayGlobe_Verify signs the same fields minus the digest and sends a GET to verify. Both
 * methods share the two private hash helpers, block until the response arrives, and return the raw
 * HttpResponseMessage. The nested classes mirror the init body and the init and verify responses.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace SMART.WiSDoM.BI.Model.SalesOnline
{
    public class PaymentGateway_PayGlobe
    {
        public static HttpResponseMessage PayGlobe_Init(string secretKey, string pg_host, string pg_url, string subDomain, PayGlobeBody_Init pg, string storeCode)
        {
            // This sets the process-wide ServicePointManager setting, so it applies to every later
            // connection in the process, not only to this request.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // The body is serialized once, and this exact string is both hashed for the digest and
            // sent as the content. Serializing again for sending could change the bytes so that
            // they no longer match the digest.
            string merchantJsonPayload = JsonConvert.SerializeObject(pg);
            byte[] data = System.Text.Encoding.UTF8.GetBytes(merchantJsonPayload);
            // The value is the literal prefix followed by the Base64 of the SHA-256 of the UTF-8
            // body, which is always 44 characters for the 32-byte hash.
            string digest = "SHA-256=" + HashSHA256(data);
            // The "r" format gives the RFC 1123 pattern in GMT. It is captured once because the
            // identical string must appear both in the signed text and in the date header.
            string date = DateTime.UtcNow.ToString("r");
            // This is the lowercase method plus the path. With subDomain "abc" it reads "post
            // /abc/pgw/payment/init", which must equal the path the POST below resolves to.
            string reqTargetMerchant = "post /" + subDomain + "/pgw/payment/init";
            // The lines are joined by a single \n with no trailing newline and in the same order
            // as the headers list. Reordering either side changes what is signed.
            string stringToSignMerchant = String.Format("host: {0}\ndate: {1}\n(request-target): {2}\ndigest: {3}",
            pg_host, date, reqTargetMerchant, digest);
            // ASCII encoding turns any non-ASCII character into '?', so a key or host outside
            // ASCII would be signed in altered form.
            byte[] secretBytesMerchant = System.Text.Encoding.ASCII.GetBytes(secretKey);
            byte[] stringToSignBytesMerchant = System.Text.Encoding.ASCII.GetBytes(stringToSignMerchant);
            string signature = HashHMACSHA256(secretBytesMerchant, stringToSignBytesMerchant);
            // Requires both pg and pg.txHead to be non-null, since the merchant id doubles as the
            // signature key id.
            string keyId = pg.txHead.merId;
            string algorithm = "hmac-sha256";
            // Lists the signed fields in exactly the order used in the signing string.
            string headers = "host date (request-target) digest";
            string authorizationHeader = String.Format("Signature keyId=\"{0}\",algorithm=\"{1}\",headers=\"{2}\", signature=\"{3}\"",
            keyId, algorithm, headers, signature);
            using (var client = new HttpClient())
            {
                // The trailing slash matters: a relative "init" resolves against the last segment,
                // so without the slash "payment" would be replaced. pg_url must end with a
                // separator; for example, a base ending in "/" plus "abc" gives the path
                // /abc/pgw/payment/init.
                client.BaseAddress = new Uri(pg_url + subDomain + "/pgw/payment/");
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Add("Authorization", authorizationHeader);
                client.DefaultRequestHeaders.Add("date", date);
                client.DefaultRequestHeaders.Add("digest", digest);
                client.DefaultRequestHeaders.Add("host", pg_host);
                // StringContent encodes as UTF-8 by default, which matches the bytes that were
                // hashed.
                var content = new StringContent(merchantJsonPayload);
                // Replaces the "text/plain; charset=utf-8" type that StringContent sets with plain
                // application/json, without a charset parameter.
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json");
                // .Result blocks the calling thread until the response arrives. PostAsync buffers
                // the body by default, so the returned response stays readable after the using
                // block disposes the client.
                return client.PostAsync("init", content).Result;
            }
        }

        public static HttpResponseMessage PayGlobe_Verify(string paymentID, string merId, string txId, string PG_SECRETKEY, string PG_HOST, string PG_URL, string PG_URL_SUBDOMAIN)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            string date = DateTime.UtcNow.ToString("r");
            // There is no body, so there is no digest line. merId, paymentId and txId are
            // concatenated raw in this order, and the query passed to GetAsync below must match
            // character for character for the signature to describe the actual request.
            string reqTargetMerchant = "get /" + PG_URL_SUBDOMAIN + "/pgw/payment/verify?merId=" + merId + "&paymentId=" + paymentID + "&txId=" + txId;
            string stringToSignMerchant = String.Format("host: {0}\ndate: {1}\n(request-target): {2}",
                PG_HOST, date, reqTargetMerchant);
            byte[] secretBytesMerchant = System.Text.Encoding.ASCII.GetBytes(PG_SECRETKEY);
            byte[] stringToSignBytesMerchant = System.Text.Encoding.ASCII.GetBytes(stringToSignMerchant);
            string signature = HashHMACSHA256(secretBytesMerchant, stringToSignBytesMerchant);
            // Here the key id comes from the merId argument rather than from a request object.
            string keyId = merId;
            string algorithm = "hmac-sha256";
            string headers = "host date (request-target)";
            string authorizationHeader = String.Format("Signature keyId=\"{0}\",algorithm=\"{1}\",headers=\"{2}\", signature=\"{3}\"",
                keyId, algorithm, headers, signature);

            using (var client = new HttpClient())
            {
                // Built the same way as in PayGlobe_Init, so "verify?..." resolves under
                // /<subdomain>/pgw/payment/.
                client.BaseAddress = new Uri(PG_URL + PG_URL_SUBDOMAIN + "/pgw/payment/");
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Add("Authorization", authorizationHeader);
                client.DefaultRequestHeaders.Add("date", date);
                client.DefaultRequestHeaders.Add("host", PG_HOST);
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                // Uses the same unescaped query as the signed target. Changing the parameter
                // order, or URL-encoding on only one side, makes the two differ.
                return client.GetAsync("verify?merId="+ merId+"&paymentId="+ paymentID+"&txId="+ txId).Result;
            }
        }


        /// <summary>
        /// Returns the Base64 of the 32-byte digest, always 44 characters, and the hasher is
        /// disposed after this single use.
        /// </summary>
        static string HashSHA256(byte[] message)
        {
            using (var shaM = SHA256.Create())
            {
                var hash = shaM.ComputeHash(message);

                return Convert.ToBase64String(hash);
            }
        }

        /// <summary>
        /// Keys the MAC with the secret bytes and returns the 32-byte result as 44 Base64
        /// characters. Any key length works, because HMAC hashes long keys and pads short ones.
        /// </summary>
        static string HashHMACSHA256(byte[] key, byte[] message)
        {
            var hmac = new HMACSHA256(key);
            var hash = hmac.ComputeHash(message);

            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Newtonsoft writes property names exactly as declared, so these lowercase names become
        /// the JSON field names sent to init.
        /// </summary>
        public class PayGlobeBody_Init
        {
            public Buyer buyer { get; set; }
            public TxHeadBody txHead { get; set; }
            public string errorURL { get; set; }
            public string notifyURL { get; set; }
            public PoiInfo poiInfo { get; set; }
            public TxReq txReq { get; set; }
        }

        /// <summary>
        /// Newtonsoft matches names case-insensitively when deserializing, so these PascalCase
        /// properties also bind to camelCase response fields.
        /// </summary>
        public class PayGlobeResult_Init
        {
            public TxHead TxHead { get; set; }
            public string PaymentId { get; set; }
            public string RedirectUrl { get; set; }
        }

        /// <summary>
        /// Each nested object stays null when its JSON field is absent, so callers must check a
        /// member before reading through it.
        /// </summary>
        public class PayGlobeVerify
        {
            public TxHeadVerify txHead { get; set; }
            public TxResVerify txRes { get; set; }
            public AmountVerify amount { get; set; }
            public PayerVerify payer { get; set; }
            public ThreeDVerify threeD { get; set; }
            public ProcResVerify procRes { get; set; }
            public PoiInfoVerify poiInfo { get; set; }
            public PiVerify pi { get; set; }
            public CardInfoVerify cardInfo { get; set; }
        }

        //------------------------------------------------------------------
        //Ricevo nella verify
        //------------------------------------------------------------------
        public class TxHeadVerify
        {
            public string merId { get; set; }
            public string txId { get; set; }
            public string resultCode { get; set; }
            public string errDescription { get; set; }
        }

        public class TxResVerify
        {
            public string paymentId { get; set; }
            public long tranId { get; set; }
            public string status { get; set; }
        }

        public class AmountVerify
        {
            /// <summary>
            /// Stored as a whole number, so a fractional value cannot be represented.
            /// </summary>
            public long value { get; set; }
            public string currency { get; set; }
        }

        public class PayerVerify
        {
            public string name { get; set; }
            public string lastName { get; set; }
        }

        public class ThreeDVerify
        {
            public string enrStatus { get; set; }
            public string authStatus { get; set; }
        }

        public class ProcResVerify
        {
            public string procId { get; set; }
            public string procName { get; set; }
            public string authCode { get; set; }
            public AddDataVerify addData { get; set; }
        }

        public class AddDataVerify
        {
            public string posId { get; set; }
            public string merId { get; set; }
            public string acquirerId { get; set; }
            public string acquirerName { get; set; }
        }

        public class PoiInfoVerify
        {
            public string pitype { get; set; }
            public string poiId { get; set; }
        }

        public class PiVerify
        {
            public string tokenValue { get; set; }
        }

        public class CardInfoVerify
        {
            public string maskedpan { get; set; }
            public string expDate { get; set; }
            public string brand { get; set; }
        }


        //------------------------------------------------------------------
        //Invio nell'init
        //------------------------------------------------------------------
        public class Buyer
        {
            public string email { get; set; }
            /// <summary>
            /// Sent as "IT" unless the caller sets another language.
            /// </summary>
            public string language { get; set; } = "IT";
        }

        public class TxHeadBody
        {
            public string merId { get; set; }
            public string txId { get; set; }
        }

        public class PoiInfo
        {
            /// <summary>
            /// Sent as "CC" unless the caller overrides it.
            /// </summary>
            public string pitype { get; set; } = "CC";
        }

        public class TxReq
        {
            public Amount amount { get; set; }
            public string txOp { get; set; }
            /// <summary>
            /// Serialized as a JSON array; if left null, it is written as JSON null rather than as
            /// an empty array.
            /// </summary>
            public string[] merTxInfo { get; set; }
        }

        //------------------------------------------------------------------
        //utility
        //------------------------------------------------------------------
        public class Amount
        {
            public string currency { get; set; }
            /// <summary>
            /// Also a whole number, matching AmountVerify.value on the verify side.
            /// </summary>
            public long value { get; set; }
        }

        public class TxHead
        {
            /// <summary>
            /// PascalCase like its parent PayGlobeResult_Init, unlike the camelCase TxHeadBody that
            /// is sent.
            /// </summary>
            public string TxId { get; set; }
            public string ResultCode { get; set; }
            public string ErrDescription { get; set; }
        }
    }
}
