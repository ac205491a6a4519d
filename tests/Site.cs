/*
 * Holds one shared HttpClient for every test, wrapped in blocking helpers. Get returns a body and,
 * in one overload, the status. PostBack rebuilds a WebForms postback from a page already fetched.
 * Failures throw InvalidOperationException with the path, status and body, so the server's error
 * page shows in the test output.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Evrefen.Web.UI.WebControls.Tests
{
    /// <summary>
    /// The example site and the tests' applications as test.sh serves them; EXAMPLE_URL is its root.
    /// No cookies are kept, so every request starts a new session.
    /// </summary>
    static class Site
    {
        /// <summary>
        /// The environment variable wins; otherwise a local default root is used.
        /// </summary>
        static readonly string Root = Environment.GetEnvironmentVariable("EXAMPLE_URL") ?? "http://127.0.0.1:8080";
        /// <summary>
        /// One client serves every request, and a request that takes longer than three minutes
        /// fails.
        /// </summary>
        static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromMinutes(3) };

        public static string Get(string path, out HttpStatusCode status)
        {
            // Blocks on .Result. A non-success status does not throw here; it is only reported
            // through status.
            HttpResponseMessage response = Client.GetAsync(Root + path).Result;
            status = response.StatusCode;
            return response.Content.ReadAsStringAsync().Result;
        }

        public static string Get(string path)
        {
            string body = Get(path, out HttpStatusCode status);
            // Any status other than 200 throws, and the message includes the body.
            Assert(status == HttpStatusCode.OK, path + " answered " + (int)status + ": " + body);
            return body;
        }

        /// <summary>Posts the page's form back with the given event target and argument.</summary>
        public static string PostBack(string path, string page, string target, string argument)
        {
            var form = new Dictionary<string, string>();
            // Only hidden inputs written with type, name, id and value in that order are picked
            // up. A later input with the same name overwrites an earlier one.
            foreach (Match field in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[field.Groups[1].Value] = field.Groups[2].Value;
            // These are set after the copy, so they replace any values the page held for them.
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            HttpResponseMessage response = Client.PostAsync(Root + path, new FormUrlEncodedContent(form)).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            Assert(response.StatusCode == HttpStatusCode.OK, path + " answered " + (int)response.StatusCode + ": " + body);
            return body;
        }

        /// <summary>
        /// Throws InvalidOperationException instead of using Xunit's Assert, so a failed request
        /// reports the path, status and body.
        /// </summary>
        static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new InvalidOperationException(message);
        }
    }
}
