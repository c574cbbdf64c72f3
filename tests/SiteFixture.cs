/*
 * Starts the site as a child process through start.sh, waits until its home page answers and stops
 * it when disposed. SiteCollection makes xUnit create one fixture for all test classes in the
 * "site" collection. Browser keeps cookies between requests and replays WebForms posts by scraping
 * the page's hidden inputs and form action.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace WebApplication1.Tests
{
    /// <summary>
    /// Runs the site with ./start.sh on ports of its own for the tests of the "site" collection.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// This port has to match the PORT value passed to start.sh below.
        /// </summary>
        public const string Root = "http://127.0.0.1:18080";
        private readonly Process site;

        public SiteFixture()
        {
            ProcessStartInfo start = new ProcessStartInfo("bash", "start.sh") { UseShellExecute = false };
            // The working directory is four levels above the test output directory, which is where
            // start.sh has to be.
            start.WorkingDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            start.EnvironmentVariables["PORT"] = "18080";
            start.EnvironmentVariables["FASTCGI_PORT"] = "19000";
            site = Process.Start(start);
            using (HttpClient client = new HttpClient())
            {
                // Polls once a second for up to five minutes. A refused connection surfaces from
                // .Result as an AggregateException and is ignored, and a failing status also just
                // keeps the loop waiting.
                for (DateTime deadline = DateTime.Now.AddMinutes(5); DateTime.Now < deadline; Thread.Sleep(1000))
                {
                    try
                    {
                        if (client.GetAsync(Root + "/").Result.IsSuccessStatusCode)
                        {
                            return;
                        }
                    }
                    catch (AggregateException)
                    {
                    }
                }
            }
            // The process is stopped before throwing, so it does not outlive the failed fixture.
            Dispose();
            throw new TimeoutException("The site did not start.");
        }

        public void Dispose()
        {
            // Sends SIGTERM through kill, then waits up to 30 seconds for the site to exit.
            Process.Start("kill", "-TERM " + site.Id).WaitForExit();
            site.WaitForExit(30000);
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// A visitor with cookies: opens pages and posts their form back with its hidden fields.
    /// </summary>
    public class Browser
    {
        private readonly CookieContainer cookies = new CookieContainer();
        private readonly HttpClient client;
        public HttpResponseMessage Response;
        public Uri Url;
        public string Html;

        public Browser()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = cookies });
        }

        public bool SignedIn
        {
            // Any cookie besides the session cookie counts as signed in, such as an authentication
            // cookie set after login.
            get { return cookies.GetCookies(new Uri(SiteFixture.Root)).Cast<Cookie>().Any(c => c.Name != "ASP.NET_SessionId"); }
        }

        public Browser Open(string path)
        {
            // The path resolves against the current page, so relative links work. The first Open
            // resolves against Root.
            return Load(client.GetAsync(new Uri(Url ?? new Uri(SiteFixture.Root), path)).Result);
        }

        /// <summary>Posts the page's form with its hidden fields and the given ones, which are named by how they end.</summary>
        public Browser Submit(params string[] nameEndsAndValues)
        {
            // The pattern needs the attributes in exactly this order: type, name, id, value.
            // Values are HTML-decoded because FormUrlEncodedContent encodes them again.
            Dictionary<string, string> form = Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // The arguments come as name-ending and value pairs, so an odd count throws
            // IndexOutOfRangeException.
            for (int i = 0; i < nameEndsAndValues.Length; i += 2)
            {
                form[Field(nameEndsAndValues[i])] = nameEndsAndValues[i + 1];
            }
            // The action resolves against Url, so Submit needs an earlier Open.
            string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
            return Load(client.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>The full name of the page's one input or control whose name ends so.</summary>
        public string Field(string nameEnd)
        {
            // Single throws when no name, or more than one, ends this way. That is why callers
            // pass endings with the leading '$'.
            return Regex.Matches(Html, "name=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).Single(n => n.EndsWith(nameEnd));
        }

        private Browser Load(HttpResponseMessage response)
        {
            Response = response;
            // After redirects, RequestUri is the final address, not the one first requested.
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }
    }
}
