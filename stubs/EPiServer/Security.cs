// Stand-in for the EPiServer CMS (not the real product): access levels, ACLs, the signed-in user
// and its roles, and a sign-in stand-in (HTTP Basic against the users of App_Data/content.xml).
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Text;
using System.Web;

namespace EPiServer.Security
{
    [Flags]
    public enum AccessLevel
    {
        NoAccess = 0, Read = 1, Create = 2, Edit = 4, Delete = 8, Publish = 16, Administer = 32, FullAccess = 63
    }

    public class RawACE
    {
        public RawACE(string name, int access) { Name = name; Access = access; }
        public string Name { get; private set; }
        public int Access { get; private set; }
    }

    public class AccessControlList : List<RawACE>
    {
        public RawACE[] ToRawACEArray() { return ToArray(); }

        /// <summary>True when an entry for everyone, the current user or one of its roles grants the level.</summary>
        public bool QueryDistinctAccess(AccessLevel level)
        {
            PrincipalInfo user = PrincipalInfo.Current;
            // Of the virtual roles, only Everyone is matched by name in this stub. EPiServer also
            // resolves others, such as Anonymous and Authenticated, which match here only if they
            // appear in the user's role list.
            foreach (RawACE ace in this)
                if ((ace.Access & (int)level) == (int)level &&
                    (ace.Name == EveryoneRole.RoleName || ace.Name.Equals(user.Name, StringComparison.OrdinalIgnoreCase) || user.RoleList.Contains(ace.Name)))
                    return true;
            return false;
        }
    }

    public class EveryoneRole
    {
        public const string RoleName = "Everyone";
    }

    public class PrincipalInfo
    {
        public const string AdministratorsRole = "Administrators";

        private PrincipalInfo(IPrincipal principal) { Principal = principal; }

        public static PrincipalInfo Current
        {
            get
            {
                IPrincipal user = HttpContext.Current == null ? null : HttpContext.Current.User;
                return new PrincipalInfo(user ?? new GenericPrincipal(new GenericIdentity(""), new string[0]));
            }
        }

        public static bool HasAdminAccess
        {
            get { return Current.RoleList.Contains(AdministratorsRole); }
        }

        public IPrincipal Principal { get; private set; }

        public string Name { get { return Principal.Identity.Name; } }

        public List<string> RoleList { get { return new List<string>(SiteContent.Current.RolesOf(Name)); } }
    }

    /// <summary>Signs a request in from its Basic credentials; a wrong password is asked again.</summary>
    public class SignInModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.AuthenticateRequest += delegate
            {
                HttpContext context = app.Context;
                string header = context.Request.Headers["Authorization"];
                string name = "";
                if (header != null && header.StartsWith("Basic "))
                {
                    string[] credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(new char[] { ':' }, 2);
                    if (credentials.Length < 2 || SiteContent.Current.SignIn(credentials[0], credentials[1]) == null)
                    {
                        Challenge(context);
                        return;
                    }
                    name = credentials[0];
                }
                context.User = new GenericPrincipal(new GenericIdentity(name), SiteContent.Current.RolesOf(name));
            };
        }

        public static void Challenge(HttpContext context)
        {
            context.Response.StatusCode = 401;
            context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Example site\"");
            context.Response.Write("Sign-in required.");
            context.ApplicationInstance.CompleteRequest();
        }

        public void Dispose() { }
    }
}
