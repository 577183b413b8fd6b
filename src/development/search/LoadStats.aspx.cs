using System;
using System.IO;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SiteSeeker.WebService;
using SiteSeeker.Environment;
using SiteSeeker.Util;
using SiteSeeker.Compatibility;

namespace development.search
{
    /// <summary>
    /// Builds the statistics frame URL. The configured credentials are encrypted with a session key
    /// fetched from the search web service. Any failure shows an error and hides the frame.
    /// </summary>
    public class LoadStats : System.Web.UI.Page
    {
        private SiteSeeker.WebService.SiteSeeker seekerWS;
        private GlobalSettings config;

        protected Label ErrorMessage;
        protected Panel FramePanel;

        private StatsAccessResponse access;
        protected string StatUrl = "";

        private void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                config = new GlobalSettings();
                seekerWS = config.SeekerWebService;
                access = seekerWS.getStatsAccess(null);

            }
            catch (Exception ex)
            {
                HandleError(ex, "Ett fel uppstod vid hämtning autentiseringsinformation för statistik");
                // Clearing config marks the failure for the check below, so a failed lookup never
                // reaches GetCredentials.
                config = null;
                seekerWS = null;
                access = null;
                FramePanel.Visible = false;
            }

            if (config != null)
            {
                try
                {
                    // Any failure while encrypting hides the frame and leaves StatUrl empty
                    // instead of pointing at a partial URL.
                    StatUrl = access.infoUrl + "?epa=" + GetCredentials();
                }
                catch (Exception ex)
                {
                    HandleError(ex, "Ett fel uppstod vid visningen av statistik");
                    StatUrl = String.Empty;
                    FramePanel.Visible = false;
                }
            }
        }

        protected virtual void HandleError(object sender, EventArgs e)
        {
            HandleError(Server.GetLastError(), String.Empty);
        }

        private void HandleError(Exception e, string message)
        {
            string str = Lang.Translate("/siteseeker/stats/error");
            // The diagnostic details go inside an HTML comment. They reach the page source but not
            // the visible text.
            str += "\n\n<!--\n\nFelinformation för supportpersonal:\n\n";
            if (message != String.Empty)
                str += "Felinformation: " + message + "\n\n";
            str += "Felmeddelande:\n" + e.Message + " (" + e.Source + ")\n\n";
            str += "Stackspårning:\n";
            str += e.StackTrace;

            string remoteUrl = String.Empty;
            // Reading the settings can itself fail while an error is being handled. It is caught
            // so the original error is still shown.
            try
            {
                GlobalSettings settings = new GlobalSettings();
                remoteUrl = settings.Url;
            }
            catch
            {
                remoteUrl = "Kunde inte hämta URL för fjärrserver";
            }

            str += "\n\nFjärrserver: " + remoteUrl;
            str += "\n\n-->\n\n";
            ErrorMessage.Text = str;
            ErrorMessage.Visible = true;
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private string GetCredentials()
        {
            // Convert the user-session key into a byte array
            string userSessionKey = access.sessionKey;
            MD5 md5 = MD5.Create();
            int discarded;
            // sessionKey is hex text, and its decoded bytes are used directly as the TripleDES
            // key. They must decode to a valid TripleDES key length (16 or 24 bytes), or
            // CreateEncryptor throws.
            byte[] md5KeyAsArray = HexEncoding.GetBytes(userSessionKey, out discarded);

            // The IV is the first 8 bytes of MD5(usersessionkey)
            byte[] md5Key = md5.ComputeHash(md5KeyAsArray);
            // Eight bytes matches the TripleDES block size. Another length makes CreateEncryptor
            // throw.
            byte[] iv = new byte[8];
            Array.Copy(md5Key, iv, 8);

            // Create a TripleDES service provider with 192-bit key size (8*3=24)
            // using cipher block chaining.
            TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
            // The key passed to CreateEncryptor below is used as given, whatever size is set here.
            TDES.KeySize = 192;

            // Create an encryptor which will use the user-session key and IV for
            // transforming clear-text into encrypted data.
            ICryptoTransform TDESEncryptor = TDES.CreateEncryptor(md5KeyAsArray, iv);

            // Fill up the string which we're going to encrypt
            string clearText =  "siteseeker&charset=UTF-8" +
                                "&username=" + UrlBuilder.UrlEncode(config.Username) +
                                "&password=" + UrlBuilder.UrlEncode(config.Password) +
                                "&timestamp=" + UrlBuilder.UrlEncode(DateTime.UtcNow.ToString("u"));

            // Convert the clear text into an array.
            ASCIIEncoding ASCIIConverter = new ASCIIEncoding();
            // TransformFinalBlock pads with the provider's default PKCS7 padding, so a 20-byte
            // text encrypts to 24 bytes. BitConverter.ToString joins the bytes with hyphens, so
            // 0x0A and 0xFF become "0A-FF".
            byte[] clearTextAsArray = ASCIIConverter.GetBytes(clearText);
            // Encrypt the clear text using the encryptor.
            byte[] cipherTextAsArray = TDESEncryptor.TransformFinalBlock(clearTextAsArray, 0, clearTextAsArray.Length);

            // Convert the resulting byte array into a hex encoded string
            return BitConverter.ToString(cipherTextAsArray);
        }
    }
}
