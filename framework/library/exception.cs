// The framework's error logger: writes the exception to Trace and to App_Data/errors.log (stderr outside a site).
using System;
using System.Diagnostics;
using System.IO;
using System.Web.Hosting;

namespace framework_library
{
    public static class exception
    {
        /// <summary>
        /// Lock object so concurrent requests in one process append whole lines to the log without
        /// interleaving.
        /// </summary>
        private static readonly object gate = new object();

        public static void HandleException(string source, string method, Exception ex, object user, bool severedSession = false)
        {
            // Any object with a recId property logs as "user 7" for recId 7; other objects use
            // ToString, and null gives anonymous.
            string who = user == null ? "anonymous" : (user.GetType().GetProperty("recId") != null ? "user " + user.GetType().GetProperty("recId").GetValue(user, null) : user.ToString());
            string entry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + source + method + " (" + who + (severedSession ? ", session severed" : "") + "): " + ex;
            Trace.TraceError(entry);
            try
            {
                // MapPath returns null outside a hosted site, so the entry goes to stderr instead;
                // the catch below does the same if writing fails, so logging never throws back to
                // the caller.
                string dir = HostingEnvironment.MapPath("~/App_Data");
                if (dir == null) { Console.Error.WriteLine(entry); return; }
                Directory.CreateDirectory(dir);
                lock (gate) File.AppendAllText(Path.Combine(dir, "errors.log"), entry + Environment.NewLine);
            }
            catch { Console.Error.WriteLine(entry); }
        }
    }
}
