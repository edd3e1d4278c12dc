using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PluginContract;
using Xunit;

namespace SharePointPlugin.Tests
{
    // A short host example that does the program's part: the plug-in library is loaded from its
    // folder, the class that implements 056's IPluginCA is created through the contract and handed
    // its settings (Initialize), then the host signs in: the kept cookies first (SetCookieContainer),
    // a test request (TestPluginCookie), then the sign-in page (Login). The sign-in helpers and
    // SharePoint's client are stand-ins: nobody is signed in and no server answers.
    public class PluginHostTests
    {
        private const string NoWpf = "open: Mono has no PresentationFramework, so the plug-in library's window classes " +
            "(TreeViewWindow, SharePointBrowserWindow, on WPF's Window) fail to load (GetExportedTypes throws " +
            "ReflectionTypeLoadException) and Plugin, which keeps WPF windows in its static fields (treeWindow, " +
            "parentWindow), can't be created; runs where WPF is present";

        private static IPluginCA LoadThroughTheContract()
        {
            string library = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SharePointPlugin.dll");
            Type type = Assembly.LoadFrom(library).GetExportedTypes()
                .Single(t => typeof(IPluginCA).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);
            return (IPluginCA)Activator.CreateInstance(type);
        }

        private static List<KeyValuePair<string, string>> Settings()
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("PluginOrgName", "Example Engineering"),
                new KeyValuePair<string, string>("SiteUrl", "https://sharepoint.example/sites/advice/"),
                new KeyValuePair<string, string>("DomainUrl", "https://sharepoint.example"),
                new KeyValuePair<string, string>("OrgData", "Advice"),
                new KeyValuePair<string, string>("OrgSocialChannelName", "Yammer"),
                new KeyValuePair<string, string>("YammerGroupName", "Storm"),
            };
        }

        [Fact(Skip = NoWpf)]
        public void ThePluginIsLoadedThroughTheContractAndTakesItsSettings()
        {
            IPluginCA plugin = LoadThroughTheContract();

            plugin.Initialize(Settings());

            Assert.Equal("Example Engineering", plugin.Name);
            Assert.Equal("https://sharepoint.example", plugin.DomainUrl);
            Assert.Equal("Advice", plugin.OrgData);
            Assert.Equal("Yammer", plugin.OrgSocialChannel);
            Assert.Equal("Storm", plugin.YammerGroupName);
        }

        [Fact(Skip = NoWpf)]
        public void TheSignInReportsThatNobodyIsSignedIn()
        {
            IPluginCA plugin = LoadThroughTheContract();
            plugin.Initialize(Settings());

            Assert.False(plugin.SetCookieContainer());
            Assert.False(plugin.TestPluginCookie());
            Assert.False(plugin.Login());
            Assert.Null(plugin.PluginCookie);
        }
    }
}
