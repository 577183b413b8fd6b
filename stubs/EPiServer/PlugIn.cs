// Stand-in for the EPiServer CMS (not the real product): plug-in attributes and plug-in settings,
// stored as one DataSet file per plug-in in the site's App_Data/PlugInSettings.
using System;
using System.Data;
using System.IO;
using EPiServer.Security;

namespace EPiServer.PlugIn
{
    public enum PlugInArea { None, AdminMenu, TreeTab }

    [AttributeUsage(AttributeTargets.Class)]
    public class PagePlugInAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class GuiPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public PlugInArea Area { get; set; }
        public string LanguagePath { get; set; }
        public AccessLevel RequiredAccess { get; set; }
        /// <summary>The page's address below the UI's root, which is the site's root here.</summary>
        public string UrlFromUi { get; set; }
        public string Url { get; set; }
    }

    public class PlugInSettings
    {
        private static string FileOf(Type plugIn)
        {
            return SiteContent.MapPath("~/App_Data/PlugInSettings/" + plugIn.FullName + ".xml");
        }

        public static void Populate(Type plugIn, DataSet settings)
        {
            if (File.Exists(FileOf(plugIn)))
                settings.ReadXml(FileOf(plugIn));
        }

        public static void Save(Type plugIn, DataSet settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileOf(plugIn)));
            settings.WriteXml(FileOf(plugIn));
        }
    }
}
