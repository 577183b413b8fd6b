/*
 * Wraps search model objects (bets and query refinements) in view objects that expose
 * display-ready text and click URLs. DTOList builds one wrapper per model object, sets the shared
 * Connector on it and then calls Init with the model object, so Connector and the wrapped object
 * are in place before any property is read. Each Init casts with "as", so a model object of the
 * wrong type leaves the wrapped field null.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SiteSeeker.Compatibility;
using SiteSeeker.Control;
using SiteSeeker.Model;
using SiteSeeker.Util;

namespace development.search.DTO
{
	public class DTO
	{
		private Connector connector;
		public Connector Connector
		{
			get
			{
				return connector;
			}
			set
			{
				connector = value;
			}
		}
		
		public virtual void Init( Object o )
		{
		}
		
		protected static string CreateKey( string s )
		{
			// Lowercases, turns spaces into underscores, folds å/ä/ö to a/o, then the regex strips
			// anything left outside [a-zA-Z0-9_-]; for example "Årets Bäst!" becomes "arets_bast".
			string t = s.ToLower().Replace(' ', '_').Replace('å', 'a').Replace('ä', 'a').Replace('ö', 'o');
			Regex r = new Regex("[^a-zA-Z0-9_-]");
			return r.Replace(t, String.Empty);
		}
	}
	
	public class BetDTO : DTO
	{
		protected Bet bet;
		private string url;
		public override void Init( Object o )
		{
			bet = o as Bet;
		}
		
		public string Title
		{
			get
			{
				// Only an empty title gets the translated placeholder; a null title is returned as
				// it is.
				return bet.Title == String.Empty ? Lang.Translate("/siteseeker/search/notitle") : bet.Title;
			}
		}
		
		public string Description
		{
			get
			{
				return bet.Description;
			}
		}
		
		public string Url
		{
			get
			{
				// The rewritten URL is cached, so later changes to the rewrite settings do not
				// affect this instance.
				if (url != null)
					return url;
				
				// The url from the bets might need to be rewritten to match the current domain
				if (Connector.Config.UrlRewrite && Connector.Config.UrlMatch.Length > 0)
				{
					// UrlMatch is a regex pattern, and UrlReplace may use its group substitutions.
					Regex re = new Regex(Connector.Config.UrlMatch);
					url = re.Replace(bet.Url, Connector.Config.UrlReplace);
				}
				else
				{
					url = bet.Url;
				}

				return url;
			}
		}
		
		public string UrlHtml
		{
			get
			{
				// Ampersands are escaped so the URL can be placed in HTML attributes.
				return Url.Replace("&", "&amp;");
			}
		}
		
		public int BetNumber
		{
			get
			{
				return bet.BetNumber;
			}
		}
		
		public string ClickUrl
		{
			get
			{
				UrlBuilder url = Connector.GetHitCounterUrl();
				// The hit counter gets the bet number and the target URL as query parameters.
				url.SetParam("bbnr", BetNumber.ToString());
				url.SetParam("url", Url);
				return url.ToString();
			}
		}

		public string ClickUrlHtml
		{
			get
			{
				return ClickUrl.Replace("&", "&amp;");
			}
		}
	}
	
	public class QueryRefinementDTO : DTO, IComparable
	{
		protected QueryRefinement queryRefinement;
		protected int rank;
		
		public override void Init( Object queryRefinement )
		{
			this.queryRefinement = queryRefinement as QueryRefinement;
		}

		public int CompareTo( Object obj )
		{
			if (obj is QueryRefinementDTO)
			{
				// Sorts alphabetically by NewTerms; Rank plays no part in the order.
				return NewTerms.CompareTo(((QueryRefinementDTO)obj).NewTerms);
			}
			else
			{
				throw new ArgumentException("Object is not a QueryRefinementDTO");
			}
		}
		
		public string NewTerms
		{
			get
			{
				return queryRefinement.NewTerms;
			}
		}
	
		public string Query
		{
			get
			{
				return queryRefinement.Query;
			}
		}
		
		public int Rank
		{
			set
			{
				rank = value;
			}
			get
			{
				return rank;
			}
		}
		
		public string ClickUrl
		{
			get
			{
				UrlBuilder url = Connector.CurrentUrl;
				// The current page URL is reused, with the q parameter set to the refined query.
				url.SetParam("q", Query);
				return url.ToString();
			}
		}

	}
	
	public class DTOList<T> : List<T> where T : DTO, new()
	{
		private Connector connector;
		
		public DTOList(Connector c)
		{
			connector = c;
		}
		
		public void Populate<M>(List<M> modelObjects)
		{
			T t;
			foreach (M m in modelObjects)
			{
				// Connector must be assigned before Init, because wrappers read Connector in their
				// properties.
				t = new T();
				t.Connector = connector;
				t.Init(m);
				this.Add(t);
			}
		}
	}
}
