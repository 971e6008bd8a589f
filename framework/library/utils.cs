// The framework's utilities: session, dates, numbers, strings, folders, images, DataTable mapping and HTML-to-PDF (Debian's wkhtmltopdf).
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;

namespace framework_library
{
    public static class utils
    {
        /// <summary>
        /// The not-set date, the same 1900-01-01 the entity types start with; formatStringToDate
        /// and FormatBirthdayFromID return it for unreadable input.
        /// </summary>
        private static readonly DateTime NotSet = new DateTime(1900, 1, 1);
        /// <summary>
        /// Tried together by TryParseExact: the day-first forms make "03/04/2020" 3 April, and the
        /// partial forms fill missing parts, so "04/2020" is 1 April 2020 and "2020" is 1 January
        /// 2020.
        /// </summary>
        private static readonly string[] DateFormats = { "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm", "dd/MM/yyyy HH:mm:ss", "yyyy/MM/dd", "yyyy/M/d", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "MM/yyyy", "yyyy" };
        /// <summary>
        /// One shared generator, locked in RandomString because Random is not thread-safe.
        /// </summary>
        private static readonly Random random = new Random();

        public static bool verifySession(string key)
        {
            HttpContext ctx = HttpContext.Current;
            // Session is null where session state is off, so this returns false rather than
            // throwing.
            return ctx != null && ctx.Session != null && ctx.Session[key] != null;
        }

        public static void disposeSession(string key)
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx != null && ctx.Session != null) ctx.Session.Remove(key);
        }

        // Dates are shown and typed as dd/MM/yyyy; an empty or unreadable text gives 1900-01-01 (not set).
        public static DateTime formatStringToDate(string value)
        {
            DateTime d;
            value = (value ?? "").Trim();
            if (DateTime.TryParseExact(value, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            // Fallback for forms not in the list, such as "2020-03-05T10:00:00.000", still with
            // the invariant culture so the server's culture has no effect.
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return NotSet;
        }

        public static string formatDateToString(DateTime value) { return value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture); }

        public static string fixDate(DateTime value) { return value.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture); }

        public static string fixDate(string value)
        {
            DateTime d;
            // Unlike formatStringToDate, the current-culture parse runs before the day-first
            // formats, so an ambiguous text like "03/04/2020" follows the server's culture; text
            // neither parse reads comes back unchanged.
            if (DateTime.TryParse(value, out d) || DateTime.TryParseExact((value ?? "").Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return fixDate(d);
            return value;
        }

        public static oAge FormatAge(DateTime birth, DateTime now)
        {
            int years = now.Year - birth.Year;
            // Drops a year when this year's birthday has not come yet: born 2000-06-15, on
            // 2024-06-14 gives 24 - 1 = 23; a birth after now gives 0.
            if (now.Month < birth.Month || (now.Month == birth.Month && now.Day < birth.Day)) years--;
            return new oAge { years = Math.Max(years, 0) };
        }

        // A South African ID number starts with the birth date as yyMMdd.
        public static DateTime FormatBirthdayFromID(string idNumber)
        {
            DateTime d;
            if (idNumber == null || idNumber.Length < 6 || !DateTime.TryParseExact(idNumber.Substring(0, 6), "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return NotSet;
            // A two-digit year that lands after today is moved back a century, so no birth date is
            // later than today; an invalid date such as 991332 gives 1900-01-01.
            return d > DateTime.Today ? d.AddYears(-100) : d;
        }

        public static string returnFormattedDecimal(string value, bool groupThousands = true)
        {
            decimal d;
            // Tries the invariant culture first, then the current one; "1234.5" gives "1,234.50",
            // or "1234.50" with groupThousands false, and text neither reads is returned as it
            // came.
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out d) && !decimal.TryParse(value, out d)) return value;
            return d.ToString(groupThousands ? "#,##0.00" : "0.00", CultureInfo.InvariantCulture);
        }

        public static string stripCharacters(string value)
        {
            // Keeps letters, digits and whitespace only: "a-b'c 2" gives "abc 2"; null gives an
            // empty string.
            return new string((value ?? "").Where(c => char.IsLetterOrDigit(c) || char.IsWhiteSpace(c)).ToArray());
        }

        public static string RandomString(int length, bool lowerCase)
        {
            StringBuilder sb = new StringBuilder();
            // Only capital A to Z, lowered afterwards if asked; a length of 0 or less gives an
            // empty string.
            lock (random) for (int i = 0; i < length; i++) sb.Append((char)('A' + random.Next(26)));
            return lowerCase ? sb.ToString().ToLower() : sb.ToString();
        }

        public static bool TableIsValid(DataTable table) { return table != null && table.Rows.Count > 0; }

        public static void validateFolder(string path)
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }

        // One object of the type per row; columns fill the properties of the same name, whatever the case.
        public static ArrayList ConvertDataTableToList(DataTable table, Type type)
        {
            ArrayList list = new ArrayList();
            PropertyInfo[] props = type.GetProperties().Where(p => p.CanWrite).ToArray();
            foreach (DataRow row in table.Rows)
            {
                object obj = Activator.CreateInstance(type);
                foreach (DataColumn col in table.Columns)
                {
                    // Columns with no property of the same name are skipped; properties with no
                    // column keep their initializer values.
                    PropertyInfo p = props.FirstOrDefault(x => string.Equals(x.Name, col.ColumnName, StringComparison.OrdinalIgnoreCase));
                    // DBNull cells are skipped so the property keeps its default, such as "" or
                    // 1900-01-01; a conversion error is not caught and stops the whole table.
                    if (p != null && row[col] != DBNull.Value) p.SetValue(obj, ConvertValue(row[col], p.PropertyType), null);
                }
                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// Same sequential work as ConvertDataTableToList, with no parallel processing.
        /// </summary>
        public static ArrayList ConvertDataTableToListParallel(DataTable table, Type type) { return ConvertDataTableToList(table, type); }

        private static object ConvertValue(object value, Type target)
        {
            // Checks run in order: a value of the right type passes as is; for bool only "1" or
            // "true" in any case is true; text dates use formatStringToDate; enums go through
            // Convert.ToInt32; empty text becomes the default of a value type, so "" to int is 0;
            // anything else uses Convert.ChangeType, which throws on text like "abc" for an int.
            if (target.IsInstanceOfType(value)) return value;
            string s = value.ToString();
            if (target == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (target == typeof(DateTime)) return value is DateTime ? value : formatStringToDate(s);
            if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt32(value));
            if (target == typeof(string)) return s;
            if (s == "" && target.IsValueType) return Activator.CreateInstance(target);
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        // html is the page itself (or, with isHtml false, a URL or file); wkhtmltopdf writes the PDF.
        public static bool ConvertHTMLToPDFFile(string html, string pdfFile, bool isHtml = true, string header = "", string footer = "", bool landscape = false, string userName = "", string password = "")
        {
            string source = html;
            if (isHtml)
            {
                // wkhtmltopdf reads from a path, so the HTML goes to a temp file with a GUID name,
                // keeping concurrent calls apart; the finally block deletes it even when the run
                // fails.
                source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
                File.WriteAllText(source, html ?? "", Encoding.UTF8);
            }
            try
            {
                StringBuilder args = new StringBuilder("-q --encoding utf-8");
                if (landscape) args.Append(" -O Landscape");
                if (!string.IsNullOrEmpty(header)) args.Append(" --header-center " + Quote(header));
                if (!string.IsNullOrEmpty(footer)) args.Append(" --footer-center " + Quote(footer));
                if (!string.IsNullOrEmpty(userName)) args.Append(" --username " + Quote(userName) + " --password " + Quote(password));
                args.Append(" " + Quote(source) + " " + Quote(pdfFile));
                ProcessStartInfo psi = new ProcessStartInfo("wkhtmltopdf", args.ToString()) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true };
                using (Process p = Process.Start(psi))
                {
                    // stdout is drained in the background while stderr is read to the end, so
                    // neither pipe fills up and stalls the process before WaitForExit.
                    p.StandardOutput.ReadToEndAsync();
                    string err = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    if (p.ExitCode != 0 && err != "") Trace.TraceWarning("wkhtmltopdf: " + err);
                    // Success is judged by a non-empty output file, not by the exit code, so a
                    // non-zero exit that still wrote the PDF returns true after a trace warning.
                    return File.Exists(pdfFile) && new FileInfo(pdfFile).Length > 0;
                }
            }
            finally { if (isHtml) File.Delete(source); }
        }

        /// <summary>
        /// Wraps the value in double quotes and escapes backslashes and quotes, so a path with
        /// spaces stays one argument: a"b becomes "a\"b".
        /// </summary>
        private static string Quote(string s) { return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

        // Scales the image to the width (height kept in proportion, or square) and saves it into the folder under the file name.
        public static void ResizeImage(string source, string folder, string fileName, int width, bool keepAspect, bool deleteSource = false)
        {
            // With keepAspect the height is scaled with integer division, so 1200x800 to width 300
            // gives 800*300/1200 = 200; without it the result is width x width.
            using (Image img = LoadImage(source))
                SaveScaled(img, Path.Combine(folder, fileName), width, keepAspect ? Math.Max(1, img.Height * width / img.Width) : width, null);
            // Deleting works here because LoadImage copied the pixels and already released the
            // file.
            if (deleteSource) File.Delete(source);
        }

        // Like ResizeImage, but only shrinks wider images.
        public static void ResizeImageMaxWidth(string source, string folder, string fileName, bool keepAspect, bool deleteSource, int maxWidth)
        {
            using (Image img = LoadImage(source))
            {
                // Narrower images keep their width and are only re-encoded: with maxWidth 1000,
                // 3000x2000 becomes 1000x666, 800x600 stays 800x600, and without keepAspect
                // 3000x2000 becomes 1000x1000.
                int width = Math.Min(img.Width, maxWidth);
                SaveScaled(img, Path.Combine(folder, fileName), width, keepAspect ? Math.Max(1, img.Height * width / img.Width) : Math.Min(img.Height, maxWidth), null);
            }
            if (deleteSource) File.Delete(source);
        }

        // Scales the image to cover width x height and crops the centre to exactly that size.
        public static void ResizeCropImagePrecise(string source, string folder, string fileName, int width, int height, bool deleteSource)
        {
            using (Image img = LoadImage(source))
            {
                // The larger ratio makes the image cover both sides; for 400x200 into 100x100,
                // scale is max(0.25, 0.5) = 0.5, giving 200x100 drawn at x = -50, so the middle
                // 100 columns are kept.
                double scale = Math.Max((double)width / img.Width, (double)height / img.Height);
                int w = (int)Math.Ceiling(img.Width * scale), h = (int)Math.Ceiling(img.Height * scale);
                SaveScaled(img, Path.Combine(folder, fileName), width, height, new Rectangle((width - w) / 2, (height - h) / 2, w, h));
            }
            if (deleteSource) File.Delete(source);
        }

        private static Image LoadImage(string path)
        {
            // The image is copied into a new Bitmap so the stream, and with it the file, can be
            // closed; GDI+ needs the stream open for the life of an image made from it.
            using (FileStream fs = File.OpenRead(path)) using (Image img = Image.FromStream(fs)) return new Bitmap(img);
        }

        private static void SaveScaled(Image img, string target, int width, int height, Rectangle? drawArea)
        {
            // Bitmap does not accept a zero size, so both sides are at least 1.
            using (Bitmap bmp = new Bitmap(Math.Max(1, width), Math.Max(1, height)))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(img, drawArea ?? new Rectangle(0, 0, bmp.Width, bmp.Height));
                }
                string ext = Path.GetExtension(target).ToLowerInvariant();
                // The format follows the target's extension: .png and .gif keep their formats, and
                // anything else, such as .bmp, is written as JPEG.
                bmp.Save(target, ext == ".png" ? System.Drawing.Imaging.ImageFormat.Png : ext == ".gif" ? System.Drawing.Imaging.ImageFormat.Gif : System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }
    }
}
