using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// Starts the site as start.sh does, on a loopback port and a fresh database, once for all job tests.
/// </summary>
public class SiteFixture : IDisposable
{
    public readonly int Port = int.Parse(Environment.GetEnvironmentVariable("SN_TEST_PORT") ?? "18080");
    public readonly string Db = Path.Combine(Path.GetTempPath(), "sn-jobs-" + Guid.NewGuid().ToString("N") + ".db");
    public readonly string Root;
    private readonly Process process;

    public SiteFixture()
    {
        Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        var info = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        info.EnvironmentVariables["PORT"] = Port.ToString();
        info.EnvironmentVariables["SKIP_BUILD"] = "1";
        info.EnvironmentVariables["SURGICALNOTES_DB"] = Db;
        // Mono compiles the pages under $TMPDIR/<user>-temp-aspnet-0/<hash of the site path>: a site already served from this tree would share (and clean) it.
        info.EnvironmentVariables["TMPDIR"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sn-jobs-tmp-" + Port)).FullName;
        process = Process.Start(info);
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        var client = new Browser(this);
        for (int i = 0; i < 120; i++)
        {
            try { if (client.Get("/").Contains("<form")) return; } catch (Exception) { }
            Thread.Sleep(1000);
        }
        throw new Exception("the site did not start");
    }

    /// <summary>Runs SQL on the site's database with the values bound as @p0, @p1 ...; returns the first column of the first row as text.</summary>
    public string Sql(string sql, params object[] values)
    {
        using (var connection = new SqliteConnection("Data Source=" + Db))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
            return Convert.ToString(command.ExecuteScalar());
        }
    }

    public void Dispose()
    {
        try { Process.Start("kill", "-INT " + process.Id).WaitForExit(); process.WaitForExit(20000); } catch (Exception) { }
        File.Delete(Db);
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }

/// <summary>
/// A browser over HTTP: keeps the session cookie, GETs a page and posts its form back with the
/// hidden fields (__VIEWSTATE, __EVENTVALIDATION ...), the inputs given and the control pressed.
/// </summary>
public class Browser
{
    private readonly HttpClient http;
    private readonly string baseUrl;
    public string Html = "";
    public string Url = "/";

    public Browser(SiteFixture site)
    {
        baseUrl = "http://127.0.0.1:" + site.Port;
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(90) };
    }

    public string Get(string url)
    {
        var response = http.GetAsync(baseUrl + url).Result;
        Url = response.RequestMessage.RequestUri.PathAndQuery;
        return Html = response.Content.ReadAsStringAsync().Result;
    }

    /// <summary>Every named input, select and textarea of the page with its current value, as a browser posts them (disabled and empty ones left out; a multiple select's values joined by commas).</summary>
    public Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
            if (name == null || type == "submit" || type == "button" || type == "file" || type == "image" || Disabled(tag)) continue;
            if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "checked", RegexOptions.IgnoreCase)) continue;
            fields[name] = WebUtility.HtmlDecode(Attr(tag, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match m in Regex.Matches(Html, "(<select[^>]*name=\"([^\"]+)\"[^>]*>)(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
        {
            var selected = new List<string>();
            foreach (Match o in Regex.Matches(m.Groups[3].Value, "<option[^>]*>", RegexOptions.IgnoreCase))
                if (Regex.IsMatch(o.Value, "\\sselected(?=[\\s=/>])", RegexOptions.IgnoreCase)) selected.Add(WebUtility.HtmlDecode(Attr(o.Value, "value") ?? ""));
            Match first = Regex.Match(m.Groups[3].Value, "<option[^>]*value=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            bool multiple = Regex.IsMatch(m.Groups[1].Value, "\\smultiple", RegexOptions.IgnoreCase);
            if (!first.Success || Disabled(m.Groups[1].Value) || (multiple && selected.Count == 0)) continue;
            fields[m.Groups[2].Value] = selected.Count > 0 ? string.Join(",", selected) : WebUtility.HtmlDecode(first.Groups[1].Value);
        }
        foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            if (!Disabled(m.Value.Substring(0, m.Value.IndexOf('>')))) fields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
        return fields;
    }

    /// <summary>The name attribute of the control whose id ends with the given server ID.</summary>
    public string NameOf(string id)
    {
        Match m = Regex.Match(Html, "<(?:input|select|textarea|a)[^>]*id=\"(?:[^\"]*_)?" + Regex.Escape(id) + "\"[^>]*>", RegexOptions.IgnoreCase);
        if (!m.Success) m = Regex.Match(Html, "<input[^>]*id=\"(?:[^\"]*_)?" + Regex.Escape(id) + "_\\d+\"[^>]*type=\"radio\"[^>]*>", RegexOptions.IgnoreCase);
        Assert.True(m.Success, "no control " + id);
        string name = Attr(m.Value, "name");
        if (name != null) return name;
        Match target = Regex.Match(m.Value, "__doPostBack\\(&#39;([^&]+)&#39;|__doPostBack\\('([^']+)'");
        return target.Groups[1].Value + target.Groups[2].Value;
    }

    /// <summary>Posts the form back: values are keyed by server ID; press is a button's or a link's server ID.</summary>
    public string Post(string press, Dictionary<string, string> values = null, string eventArgument = "")
    {
        var fields = Fields();
        if (values != null) foreach (var v in values) fields[NameOf(v.Key)] = v.Value;
        string target = NameOf(press);
        bool isButton = Regex.IsMatch(Html, "<input[^>]*type=\"submit\"[^>]*name=\"" + Regex.Escape(target) + "\"", RegexOptions.IgnoreCase);
        if (isButton) fields[target] = "x"; else { fields["__EVENTTARGET"] = target; fields["__EVENTARGUMENT"] = eventArgument; }
        // Encoded here: Mono's FormUrlEncodedContent fails on values over 64k (a big __VIEWSTATE).
        var pairs = new List<string>();
        foreach (var f in fields)
            foreach (string v in Regex.IsMatch(Html, "<select[^>]*name=\"" + Regex.Escape(f.Key) + "\"[^>]*\\smultiple", RegexOptions.IgnoreCase) ? f.Value.Split(',') : new[] { f.Value })
                pairs.Add(WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(v));
        var response = http.PostAsync(baseUrl + Url, new StringContent(string.Join("&", pairs), System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
        Url = response.RequestMessage.RequestUri.PathAndQuery;
        return Html = response.Content.ReadAsStringAsync().Result;
    }

    private static bool Disabled(string tag) { return Regex.IsMatch(tag, "\\sdisabled(?=[\\s=/>])", RegexOptions.IgnoreCase); }

    private static string Attr(string tag, string name)
    {
        Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? m.Groups[1].Value : null;
    }
}
