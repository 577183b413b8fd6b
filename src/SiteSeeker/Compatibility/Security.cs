/*
 * Turns the current user's roles and a page's access list into quoted, lowercased name strings,
 * and checks read access on a page.
 */
using System;
using EPiServer.Core;
using EPiServer.Security;
using SiteSeeker.Util;

namespace SiteSeeker.Compatibility
{
	public class Security
	{
		public static string GetUser()
		{
			return PrincipalInfo.Current.Name;
		}

		public static string GetRoleList()
		{
			PrincipalInfo principal = PrincipalInfo.Current;
			// The role list is then extended with the Everyone role if it is missing, and always
			// with the identity name, before lowercasing.
			string roles = ParameterConv.CollectionToString(principal.RoleList, "'");
			if (!principal.RoleList.Contains(EveryoneRole.RoleName))
			{
				roles = ParameterConv.AppendToString(EveryoneRole.RoleName, roles, "'");
			}

			roles = ParameterConv.AppendToString(principal.Principal.Identity.Name, roles, "'");
			return roles.ToLower();
		}

		public static string GetACL(AccessControlList acl)
		{
			string sAcl = string.Empty;
			EPiServer.Security.RawACE[] acel = acl.ToRawACEArray();
			foreach(EPiServer.Security.RawACE ac in acel)
			{
				// An entry counts only if its mask contains every Read bit; for entries "Everyone"
				// (Read), "Web'Admins" (Read) and one without Read, the result is "'everyone',
				// 'webadmins'".
				if ((ac.Access & (int) EPiServer.Security.AccessLevel.Read) == (int) EPiServer.Security.AccessLevel.Read)
				{
					if (sAcl != string.Empty)
					{
						sAcl = sAcl + ", ";
					}
					sAcl = sAcl + "'" + ac.Name.ToLower().Replace("'","") + "'";
				}
			}
			
			return sAcl;
		}

		public static bool HasReadAccess(PageReference pr)
		{
			// Loading with NoAccess keeps the load itself from failing on rights, so the separate
			// ACL query decides access.
			PageData page = Page.GetPageData(pr, EPiServer.Security.AccessLevel.NoAccess);
			return page.ACL.QueryDistinctAccess(EPiServer.Security.AccessLevel.Read);
		}
	}
}
