/*
 * Builds and checks a visitor identifier carried in the "uaid" query parameter as three
 * colon-separated parts: the id, the hex-encoded client address, and a UTC time stored as
 * DateTime.ToBinary. The constructor records the client address and current UTC time first,
 * because Parse compares the incoming value against both. If the incoming value is missing,
 * malformed, from another address or more than a day old, a new id is hashed from the time and
 * address and IsNew is set. ToString writes the string that Parse and GetSessionID later read
 * back.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Web;

namespace SiteSeeker.Util
{
    public class Session
    {
        private string sessionID;
        private DateTime time;
        private Boolean isNew = false;
        private String host;

        /// <summary>
        /// Returns only the id part, for example "abc" from "abc:31:5", without checking address or
        /// age; null, empty or any count of parts other than three gives null.
        /// </summary>
        public static String GetSessionID(String sessionStr)
        {
            if (sessionStr == null || sessionStr == String.Empty)
                return null;

            String[] parts = sessionStr.Split(new char[] {':'}, StringSplitOptions.None);
            if (parts.Length != 3)
                return null;

            return parts[0];
        }

        public Session(HttpRequest request)
        {
            ASCIIEncoding enc = new ASCIIEncoding();

            this.host = HexEncoding.ToString(enc.GetBytes(request.UserHostAddress));
            this.time = System.DateTime.Now.ToUniversalTime();

            // host and time must already be set here, because Parse reads both.
            this.sessionID = Parse(request.QueryString["uaid"]);
            if (this.sessionID == null)
            {
                this.isNew = true;
                this.sessionID = GenerateSessionID(enc);
            }
        }

        public string SessionID
        {
            get { return this.sessionID; }
        }

        public Boolean IsNew
        {
            get { return isNew; }
        }
    
        public override String ToString()
        {
            // Writes the id:host:time string that Parse splits, with time as the DateTime.ToBinary
            // value.
            return this.sessionID + ":" + this.host + ":" + this.time.ToBinary();
        }

        private String GenerateSessionID(ASCIIEncoding enc)
        {
            MD5 md = MD5.Create();

            // The hash input is the time in the current culture's string format followed by the
            // hex host, and only the hex form of the resulting hash is kept as the id.
            byte[] input = enc.GetBytes(this.time.ToString() + this.host);
            md.ComputeHash(input);

            return HexEncoding.ToString(md.Hash);
        }

        private string Parse(string sessionStr)
        {
            if (sessionStr == null || sessionStr == String.Empty)
                return null;

            String[] parts = sessionStr.Split(new char[] {':'}, StringSplitOptions.None);
            if (parts.Length != 3)
                return null;

            // A value written for a different client address is rejected, which leads the
            // constructor to create a new id.
            if (this.host != parts[1])
                return null;

            DateTime t1;
            try
            {
                // Any failure while parsing the time gives null. A stamp from 10:00 on one day is
                // accepted until 10:00 on the next day, including that exact instant, and rejected
                // after it.
                t1 = DateTime.FromBinary(ParameterConv.GetLong(parts[2]));
                if (DateTime.Compare(t1.AddDays(1), this.time) < 0)
                    return null;
            }
            catch
            {
                return null;
            }

            return parts[0];
        }
    }
}
