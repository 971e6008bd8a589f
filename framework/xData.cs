// The framework's data layer: typed reads and writes over a SQLite file (Mono.Data.Sqlite), made from App_Data's schema.sql and seed.sql when missing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace framework_business
{
    /// <summary>
    /// A static data layer with no instance state: the public calls get their connection from Open
    /// (directly or through Select) and dispose it before returning. Writes mostly run without a
    /// transaction; only first-run creation and the collection upserts group their statements into
    /// one.
    /// </summary>
    public static class xData
    {
        /// <summary>
        /// Held while checking for and creating the database file, so two threads in this process
        /// cannot both build it at the same time.
        /// </summary>
        static readonly object createLock = new object();
        /// <summary>
        /// What DateTime reads give back when the stored text is empty or does not parse; QValue
        /// treats any year up to 1901 as empty for the same reason.
        /// </summary>
        static readonly DateTime noDate = new DateTime(1900, 1, 1);

        /// <summary>
        /// If set before the first data call it is used as is; otherwise DbPath fills it on first
        /// use and later calls reuse that cached value.
        /// </summary>
        public static string DatabasePath { get; set; }

        static string DbPath()
        {
            // Lookup order is the SURGICALNOTES_DB environment variable, then the SurgicalNotesDb
            // app setting, then the default under App_Data.
            if (string.IsNullOrEmpty(DatabasePath))
            {
                string path = Environment.GetEnvironmentVariable("SURGICALNOTES_DB");
                if (string.IsNullOrEmpty(path)) path = ConfigurationManager.AppSettings["SurgicalNotesDb"];
                if (string.IsNullOrEmpty(path)) path = "~/App_Data/SurgicalNotes.db";
                // Only paths starting with "~" go through MapPath, which needs a hosted web
                // application; any other path is used exactly as given.
                DatabasePath = path.StartsWith("~") ? HostingEnvironment.MapPath(path) : path;
            }
            return DatabasePath;
        }

        // schema.sql, seed.sql and procedures/ sit beside the database file, else in the site's App_Data.
        static string SqlDir()
        {
            // Full path first, so a relative database path still yields a directory to look in.
            string dir = Path.GetDirectoryName(Path.GetFullPath(DbPath()));
            // Outside an ASP.NET host (ApplicationPhysicalPath is null) the database's own
            // directory is used even without a schema.sql there, because MapPath has no site to
            // resolve against.
            return File.Exists(Path.Combine(dir, "schema.sql")) || HostingEnvironment.ApplicationPhysicalPath == null ? dir : HostingEnvironment.MapPath("~/App_Data");
        }

        /// <summary>
        /// Returns an open connection and creates the database on first use; the caller owns the
        /// connection and must dispose it.
        /// </summary>
        static SqliteConnection Open()
        {
            string path = DbPath();
            lock (createLock)
            {
                // The existence check sits inside the lock, so a second thread that waited sees
                // the finished file and skips creation.
                if (!File.Exists(path))
                {
                    // The database is built under path + ".new" and renamed only when complete, so
                    // a half-built file never appears at the real path. A leftover temp file from
                    // an earlier failed attempt is deleted first.
                    string dir = SqlDir(), tmp = path + ".new";
                    if (File.Exists(tmp)) File.Delete(tmp);
                    using (SqliteConnection c = Connect(tmp))
                    using (SqliteTransaction t = c.BeginTransaction())
                    {
                        // Schema runs before seed, both in one transaction; if either script
                        // throws, nothing is committed, the real path stays missing, and the next
                        // call tries again.
                        foreach (string file in new[] { "schema.sql", "seed.sql" })
                            using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(dir, file)), c, t)) cmd.ExecuteNonQuery();
                        t.Commit();
                    }
                    // The rename happens after the creating connection is disposed at the end of
                    // the using block.
                    File.Move(tmp, path);
                }
            }
            return Connect(path);
        }

        static SqliteConnection Connect(string path)
        {
            // The connection string gives commands a default timeout of 30 seconds.
            SqliteConnection c = new SqliteConnection("Data Source=" + path + ";Version=3;Default Timeout=30");
            c.Open();
            return c;
        }

        // ---- values in and out ----

        static object ToDb(object v)
        {
            // Nulls are stored as empty text, not SQL NULL, so columns hold '' rather than NULL
            // for missing values.
            if (v == null || v is DBNull) return "";
            // Booleans become 1/0 and dates invariant "yyyy-MM-dd HH:mm:ss" text, the forms FromDb
            // and CriteriaValue expect when reading back or filtering.
            if (v is bool) return (bool)v ? 1 : 0;
            if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            // Decimals go in as double to match SQLite's REAL storage; enums go in as their Int32
            // value.
            if (v is decimal) return Convert.ToDouble(v);
            if (v is Enum) return Convert.ToInt32(v);
            return v;
        }

        /// <summary>
        /// Converts a raw SQLite value to a property type and returns no nulls: strings fall back
        /// to "", dates to noDate, booleans to false, numbers to 0.
        /// </summary>
        static object FromDb(object v, Type t)
        {
            bool empty = v == null || v is DBNull;
            if (t == typeof(string)) return empty ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
            if (t == typeof(DateTime))
            {
                DateTime d;
                if (v is DateTime) return v;
                // A value already typed DateTime is returned unchanged; text is parsed with the
                // invariant culture.
                return !empty && DateTime.TryParse(v.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : noDate;
            }
            // Only "1" or "true" in any case reads as true, so a stored integer 1 (text "1") is
            // true and 2 is false.
            if (t == typeof(bool)) return !empty && (v.ToString() == "1" || v.ToString().Equals("true", StringComparison.OrdinalIgnoreCase));
            // Numbers pass through decimal: non-string values convert directly, while strings use
            // TryParse with NumberStyles.Any, which leaves 0 if parsing fails.
            decimal n = 0;
            if (!empty && !(v is string)) n = Convert.ToDecimal(v, CultureInfo.InvariantCulture);
            else if (!empty) decimal.TryParse(v.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out n);
            // The int cast truncates toward zero, so a stored 12.9 reads as 12 and -12.9 as -12.
            if (t == typeof(int)) return (int)n;
            if (t == typeof(decimal)) return n;
            // Any other numeric type is converted from the decimal value.
            return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
        }

        static string Param(SqliteCommand cmd, object value)
        {
            string name = "@p" + cmd.Parameters.Count;
            cmd.Parameters.Add(new SqliteParameter(name, value));
            return name;
        }

        /// <summary>
        /// "true" and "false" in criteria bind as 1 and 0, matching how ToDb stores booleans; any
        /// other text binds as a string.
        /// </summary>
        static string CriteriaValue(SqliteCommand cmd, string v)
        {
            if (v.Equals("true", StringComparison.OrdinalIgnoreCase)) return Param(cmd, 1);
            if (v.Equals("false", StringComparison.OrdinalIgnoreCase)) return Param(cmd, 0);
            return Param(cmd, v);
        }

        // fields "a,b" and values "1,~<>2" paired by position, ANDed; "~<>v" not equal, "~()a|b" in list.
        static string Where(SqliteCommand cmd, string fields, string values)
        {
            // Example: fields "surfaceId,isActive" with values "3,true" gives " WHERE surfaceId =
            // @p0 AND isActive = @p1" bound to "3" and 1.
            List<string> parts = new List<string>();
            // Null fields or values act as empty. Because both lists split on commas, a single
            // value cannot itself contain a comma.
            string[] f = (fields ?? "").Split(','), v = (values ?? "").Split(',');
            for (int i = 0; i < f.Length; i++)
            {
                // A field with no value at its position is compared with ''.
                string col = f[i].Trim(), val = i < v.Length ? v[i] : "";
                // Blank field names are skipped, so empty fields produce no WHERE clause at all
                // and every row is read.
                if (col == "") continue;
                if (val.StartsWith("~<>")) parts.Add(col + " <> " + CriteriaValue(cmd, val.Substring(3)));
                else if (val.StartsWith("~()")) parts.Add(col + " IN (" + string.Join(",", val.Substring(3).Split('|').Select(x => CriteriaValue(cmd, x))) + ")");
                else parts.Add(col + " = " + CriteriaValue(cmd, val));
            }
            // Conditions are joined only with AND; no OR form exists here.
            return parts.Count == 0 ? "" : " WHERE " + string.Join(" AND ", parts);
        }

        /// <summary>
        /// The text is appended as given after ORDER BY, so callers pass real column names and any
        /// ASC/DESC.
        /// </summary>
        static string OrderBy(string orderBy) { return string.IsNullOrWhiteSpace(orderBy) ? "" : " ORDER BY " + orderBy; }

        /// <summary>
        /// The type name loses its first character: type oSurface with the default prefix maps to
        /// table pal_Surface. A null or empty prefix also means "pal_".
        /// </summary>
        static string Table(Type type, string prefix) { return (string.IsNullOrEmpty(prefix) ? "pal_" : prefix) + type.Name.Substring(1); }

        /// <summary>
        /// Only writable int, string, bool, DateTime and decimal properties count as columns;
        /// properties of any other type are never read or written by the typed calls.
        /// </summary>
        static PropertyInfo[] Columns(Type type)
        {
            return type.GetProperties().Where(p => p.CanWrite && (p.PropertyType == typeof(int) || p.PropertyType == typeof(string) || p.PropertyType == typeof(bool)
                || p.PropertyType == typeof(DateTime) || p.PropertyType == typeof(decimal))).ToArray();
        }

        /// <summary>
        /// Buffers every row before the reader closes and reports the result's column names through
        /// names; DBNull values become null.
        /// </summary>
        static List<object[]> Rows(SqliteCommand cmd, out string[] names)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                names = new string[r.FieldCount];
                for (int i = 0; i < r.FieldCount; i++) names[i] = r.GetName(i);
                while (r.Read())
                {
                    object[] row = new object[r.FieldCount];
                    for (int i = 0; i < r.FieldCount; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// Reads rows of the entity's table into a DataTable typed by the entity, not by the table.
        /// </summary>
        static DataTable Select(Type type, string prefix, string fields, string values, string orderBy)
        {
            string table = Table(type, prefix);
            using (SqliteConnection c = Open())
            using (SqliteCommand cmd = c.CreateCommand())
            {
                // Where is called while the command text is built, so it adds its @p parameters to
                // this same command.
                cmd.CommandText = "SELECT * FROM " + table + Where(cmd, fields, values) + OrderBy(orderBy);
                string[] names;
                List<object[]> rows = Rows(cmd, out names);
                DataTable dt = new DataTable(table);
                PropertyInfo[] props = Columns(type);
                // One column per entity property: table columns with no matching property are
                // dropped, and properties with no table column still appear.
                foreach (PropertyInfo p in props) dt.Columns.Add(p.Name, p.PropertyType);
                // at[i] is the result position of property i, matched case-insensitively, or -1
                // when absent; FromDb(null) then gives that property its empty default.
                int[] at = props.Select(p => Array.FindIndex(names, n => n.Equals(p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
                foreach (object[] row in rows)
                    dt.Rows.Add(props.Select((p, i) => FromDb(at[i] < 0 ? null : row[at[i]], p.PropertyType)).ToArray());
                return dt;
            }
        }

        /// <summary>
        /// Needs a public parameterless constructor. The values assign directly because Select
        /// typed each column with the property's type and converted the values.
        /// </summary>
        static ArrayList ToList(DataTable dt, Type type)
        {
            ArrayList list = new ArrayList();
            PropertyInfo[] props = Columns(type);
            foreach (DataRow row in dt.Rows)
            {
                object o = Activator.CreateInstance(type);
                foreach (PropertyInfo p in props) p.SetValue(o, row[p.Name], null);
                list.Add(o);
            }
            return list;
        }

        // Untyped results (query tables, procedures): integer columns become Int32, real ones Decimal, the rest String; no nulls.
        static DataTable Load(SqliteCommand cmd, string name, Type entity = null)
        {
            string[] names;
            List<object[]> rows = Rows(cmd, out names);
            // Quotes are trimmed so a quoted table name such as "q_Name" gives the DataTable the
            // name q_Name.
            DataTable dt = new DataTable(name.Trim('"'));
            PropertyInfo[] props = entity == null ? new PropertyInfo[0] : Columns(entity);
            for (int i = 0; i < names.Length; i++)
            {
                // Null values are ignored when inferring a column's type.
                List<object> vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
                PropertyInfo prop = props.FirstOrDefault(p => p.Name.Equals(names[i], StringComparison.OrdinalIgnoreCase));
                // Example: a column holding 3 and 4.5 becomes decimal, one holding 3 and 4 becomes
                // int, and one with any text or only nulls becomes string.
                Type t = prop != null ? prop.PropertyType : vals.Count > 0 && vals.All(v => v is long || v is int) ? typeof(int)
                    : vals.Count > 0 && vals.All(v => v is long || v is int || v is double) ? typeof(decimal) : typeof(string);
                // Duplicate result names, such as recId from both sides of a join, get underscores
                // appended (recId, recId_), because DataTable column names must be distinct.
                string col = names[i];
                while (dt.Columns.Contains(col)) col += "_";
                dt.Columns.Add(col, t);
            }
            foreach (object[] row in rows)
                dt.Rows.Add(row.Select((v, i) => FromDb(v, dt.Columns[i].DataType)).ToArray());
            return dt;
        }

        static int Execute(SqliteConnection c, SqliteTransaction t, string sql, params object[] values)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, c, t))
            {
                foreach (object v in values) Param(cmd, v);
                return cmd.ExecuteNonQuery();
            }
        }

        // ---- typed entity calls (the key argument is always recId, whatever is passed) ----

        public static ArrayList GetTypedByCriteriaSpecific(string key, Type type, string fields, string values, string orderBy = "", string prefix = "pal_", bool flag = false)
        {
            // Select builds the typed DataTable, and ToList turns each row into an instance of
            // type.
            return ToList(Select(type, prefix, fields, values, orderBy), type);
        }

        public static DataTable GetTypedByCriteriaSpecificTable(string key, Type type, string fields, string values, string orderBy = "", string prefix = "pal_", bool flag = false)
        {
            return Select(type, prefix, fields, values, orderBy);
        }

        public static DataTable GetDynamicByCriteriaSpecific(string key, Type type, string fields, string values, string orderBy, string prefix, object extra = null, bool flag = false)
        {
            return Select(type, prefix, fields, values, orderBy);
        }

        public static ArrayList GetTypedCollection(string key, Type type, string orderBy = "", string prefix = "pal_", bool flag = false)
        {
            // No criteria, so every row of the table is returned.
            return ToList(Select(type, prefix, "", "", orderBy), type);
        }

        public static bool VerifyExists(string key, Type type, string fields, string values, string orderBy = "", string prefix = "", bool flag = false)
        {
            // The ordering argument is not passed to the query; a prefix left at its empty default
            // still maps to pal_ in Table.
            return Select(type, prefix, fields, values, "").Rows.Count > 0;
        }

        static int Insert(SqliteConnection c, SqliteTransaction t, Type type, object obj, string prefix)
        {
            // recId is left out so SQLite assigns it.
            PropertyInfo[] props = Columns(type).Where(p => p.Name != "recId").ToArray();
            // Column i binds as @pi, matching the order in which Execute adds the values.
            Execute(c, t, "INSERT INTO " + Table(type, prefix) + " (" + string.Join(",", props.Select(p => p.Name)) + ") VALUES ("
                + string.Join(",", props.Select((p, i) => "@p" + i)) + ")", props.Select(p => ToDb(p.GetValue(obj, null))).ToArray());
            int id;
            // last_insert_rowid is read on the same connection straight after the insert, so it
            // returns this row's id.
            using (SqliteCommand cmd = new SqliteCommand("SELECT last_insert_rowid()", c, t)) id = Convert.ToInt32(cmd.ExecuteScalar());
            PropertyInfo rec = type.GetProperty("recId");
            // The new id is written back into the object when it has a writable recId.
            if (rec != null && rec.CanWrite) rec.SetValue(obj, id, null);
            return id;
        }

        static bool Update(SqliteConnection c, SqliteTransaction t, string keyValue, Type type, object obj, string prefix)
        {
            PropertyInfo[] props = Columns(type).Where(p => p.Name != "recId").ToArray();
            List<object> values = props.Select(p => ToDb(p.GetValue(obj, null))).ToList();
            values.Add(keyValue);
            return Execute(c, t, "UPDATE " + Table(type, prefix) + " SET " + string.Join(",", props.Select((p, i) => p.Name + "=@p" + i))
                + " WHERE recId=@p" + props.Length, values.ToArray()) > 0;
        }

        public static int SaveTyped(string key, Type type, object obj, string prefix = "pal_", bool flag = false)
        {
            // No transaction is passed, so the insert commits on its own.
            using (SqliteConnection c = Open()) return Insert(c, null, type, obj, prefix);
        }

        public static bool UpdateTyped(string key, string keyValue, Type type, object obj, string prefix = "pal_", bool flag = false)
        {
            using (SqliteConnection c = Open()) return Update(c, null, keyValue, type, obj, prefix);
        }

        public static bool DeleteTyped(string key, string keyValue, Type type, string prefix = "pal_", bool flag = false)
        {
            using (SqliteConnection c = Open()) return Execute(c, null, "DELETE FROM " + Table(type, prefix) + " WHERE recId=@p0", keyValue) > 0;
        }

        // Both collection calls upsert: recId <= 0 inserts, else updates.
        static bool Upsert(Type type, ArrayList list, string prefix)
        {
            // Needs an int recId property on type; the cast below throws for any other type.
            PropertyInfo rec = type.GetProperty("recId");
            using (SqliteConnection c = Open())
            using (SqliteTransaction t = c.BeginTransaction())
            {
                foreach (object o in list)
                {
                    int id = (int)rec.GetValue(o, null);
                    // A positive recId that matches no row falls through to an insert, which gives
                    // the object a new id.
                    if (id <= 0 || !Update(c, t, id.ToString(), type, o, prefix)) Insert(c, t, type, o, prefix);
                }
                // Every insert and update of the list runs in one transaction; an exception before
                // Commit saves none of them.
                t.Commit();
            }
            // Returns true whenever no exception was thrown.
            return true;
        }

        public static void SaveTypedCollection(string key, Type type, ArrayList list, string prefix = "pal_", bool flag = false) { Upsert(type, list, prefix); }

        // Field data updated on a published surface (the grid's bulk update) also goes to the item's column of publ_<surface>, which the list reads.
        public static bool UpdateTypedCollection(string key, Type type, ArrayList list, string prefix = "pal_", bool flag = false)
        {
            // The upsert commits first, in its own connection and transaction; the published-table
            // updates below run afterwards, one statement at a time.
            bool done = Upsert(type, list, prefix);
            Type entity;
            // Only oSurfaceFieldData elements whose surface is published are copied; Surface
            // throws for an unknown surfaceId. The field definition is loaded by surfaceFieldID,
            // and its type picks the value: 4 uses the number, 5 the decimal, 7 the date, 8 the
            // boolean, otherwise the lookup id when positive, else the text. An UPDATE changes
            // nothing when publ_ has no row for the item.
            using (SqliteConnection c = Open())
                foreach (oSurfaceFieldData d in list.OfType<oSurfaceFieldData>().Where(x => Surface(x.surfaceId).isPublished))
                    foreach (oSurfaceField f in ToList(Select(typeof(oSurfaceField), "pal_", "recId", d.surfaceFieldID.ToString(), ""), typeof(oSurfaceField)))
                        Execute(c, null, "UPDATE " + PublTable(d.surfaceId, out entity) + " SET " + Quote(f.surfaceFieldName) + "=@p0 WHERE itemID=@p1", ToDb(f.surfaceFieldTypeId == 4 ? d.surfaceFieldValueNum
                            : f.surfaceFieldTypeId == 5 ? d.surfaceFieldValueDecimal : f.surfaceFieldTypeId == 7 ? d.surfaceFieldValueDate : f.surfaceFieldTypeId == 8 ? d.surfaceFieldValueBool
                            : d.surfaceFieldLookupID > 0 ? d.surfaceFieldLookupID : (object)d.surfaceFieldValueChar), d.surfaceItemId);
            // Reports only the upsert's result.
            return done;
        }

        // Procedures are SQL texts in App_Data/procedures/<name>.sql; each oDynamicParam binds as @paramDisplayName, unnamed ones are NULL.
        // {QTable} stands for the query table of the surface given as @SurfaceID.
        public static DataTable GetTypedTableByProc(string key, Type type, string proc, List<oDynamicParam> parameters, string prefix = "pal_", bool flag = false)
        {
            // Path.GetFileName keeps only the last segment of proc, so the script is always read
            // from the procedures folder.
            string sql = File.ReadAllText(Path.Combine(SqlDir(), "procedures", Path.GetFileName(proc) + ".sql"));
            using (SqliteConnection c = Open())
            using (SqliteCommand cmd = c.CreateCommand())
            {
                // When two parameters share a display name, only the first is bound; a null
                // paramObject binds as NULL.
                foreach (oDynamicParam p in parameters ?? new List<oDynamicParam>())
                    if (!cmd.Parameters.Contains("@" + p.paramDisplayName)) cmd.Parameters.Add(new SqliteParameter("@" + p.paramDisplayName, p.paramObject == null ? DBNull.Value : ToDb(p.paramObject)));
                // Any @name in the script that was not passed is bound as NULL (matched
                // case-insensitively), so a script runs even when callers supply fewer parameters.
                foreach (Match m in Regex.Matches(sql, @"@\w+"))
                    if (!cmd.Parameters.Cast<SqliteParameter>().Any(p => p.ParameterName.Equals(m.Value, StringComparison.OrdinalIgnoreCase)))
                        cmd.Parameters.Add(new SqliteParameter(m.Value, DBNull.Value));
                // {QTable} needs an @SurfaceID parameter: First throws when neither the caller nor
                // the script text supplied one, and a NULL value becomes surface 0, which Surface
                // rejects unless such a row exists.
                if (sql.Contains("{QTable}"))
                {
                    SqliteParameter s = cmd.Parameters.Cast<SqliteParameter>().First(p => p.ParameterName.Equals("@SurfaceID", StringComparison.OrdinalIgnoreCase));
                    // QTable also creates the table or adds new columns before the script runs.
                    sql = sql.Replace("{QTable}", QTable(c, Convert.ToInt32(s.Value is DBNull ? 0 : s.Value)));
                }
                cmd.CommandText = sql;
                // Column types are inferred because no entity is passed.
                return Load(cmd, proc);
            }
        }

        // ---- query tables: q_<surface name>, one row per active, non-deleted item, a column per field named by surfaceFieldName ----

        static readonly string[] qFixed = { "itemId", "surfaceId", "ParentSurfaceItemId", "userLink", "createdBy", "dateCreated", "isWizardCompleted", "lastTabCompleted" };

        /// <summary>
        /// Strips embedded double quotes and wraps the name in them, so a"b becomes "ab".
        /// </summary>
        static string Quote(string name) { return "\"" + name.Replace("\"", "") + "\""; }

        /// <summary>
        /// Loads one surface by recId and throws ArgumentException when none exists.
        /// </summary>
        static oSurface Surface(int surfaceId)
        {
            ArrayList list = ToList(Select(typeof(oSurface), "pal_", "recId", surfaceId.ToString(), ""), typeof(oSurface));
            // Callers such as QTable, PublTable and UpdateTypedCollection get this exception
            // instead of a null surface.
            if (list.Count == 0) throw new ArgumentException("No surface " + surfaceId + ".");
            return (oSurface)list[0];
        }

        /// <summary>
        /// A surface's field list ordered by sequence, then recId, leaving out types 1 and 2 and
        /// fields with an empty name.
        /// </summary>
        static List<oSurfaceField> QFields(int surfaceId)
        {
            return ToList(Select(typeof(oSurfaceField), "pal_", "surfaceId", surfaceId.ToString(), "sequence,recId"), typeof(oSurfaceField)).Cast<oSurfaceField>()
                .Where(f => f.surfaceFieldTypeId != 1 && f.surfaceFieldTypeId != 2 && f.surfaceFieldName != "").ToList();
        }

        /// <summary>
        /// Types 4 and 8 get integer columns, 5 real, all others text. NOT NULL with a default lets
        /// ALTER TABLE add a column to a table that already has rows.
        /// </summary>
        static string QType(int fieldType) { return fieldType == 4 || fieldType == 8 ? "INTEGER NOT NULL DEFAULT 0" : fieldType == 5 ? "REAL NOT NULL DEFAULT 0" : "TEXT NOT NULL DEFAULT ''"; }

        // Creates the surface's query table, or adds the columns of fields added since, and returns its quoted name.
        static string QTable(SqliteConnection c, int surfaceId)
        {
            // The table name comes from the surface's name, so renaming a surface points reads at
            // a different table.
            string table = Quote("q_" + Surface(surfaceId).name);
            // The fixed columns are created once; IF NOT EXISTS leaves an existing table alone.
            Execute(c, null, "CREATE TABLE IF NOT EXISTS " + table + " (itemId INTEGER PRIMARY KEY, surfaceId INTEGER NOT NULL DEFAULT 0, ParentSurfaceItemId INTEGER NOT NULL DEFAULT 0, "
                + "userLink INTEGER NOT NULL DEFAULT 0, createdBy INTEGER NOT NULL DEFAULT 0, dateCreated TEXT NOT NULL DEFAULT '', isWizardCompleted INTEGER NOT NULL DEFAULT 0, lastTabCompleted INTEGER NOT NULL DEFAULT 0)");
            HashSet<string> have = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA table_info(" + table + ")", c))
            using (SqliteDataReader r = cmd.ExecuteReader()) while (r.Read()) have.Add(r.GetString(1));
            // HashSet.Add returns false for a name already present (case-insensitive), so only new
            // columns are added and two fields with the same name add one column. Quotes are
            // stripped to match Quote. Columns are never dropped or retyped here.
            foreach (oSurfaceField f in QFields(surfaceId))
                if (have.Add(f.surfaceFieldName.Replace("\"", "")))
                    Execute(c, null, "ALTER TABLE " + table + " ADD COLUMN " + Quote(f.surfaceFieldName) + " " + QType(f.surfaceFieldTypeId));
            return table;
        }

        /// <summary>
        /// table is expected already quoted, as QTable and PublTable return it.
        /// </summary>
        static List<string> TableColumns(SqliteConnection c, string table)
        {
            List<string> cols = new List<string>();
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA table_info(" + table + ")", c))
            using (SqliteDataReader r = cmd.ExecuteReader()) while (r.Read()) cols.Add(r.GetString(1));
            return cols;
        }

        /// <summary>
        /// Turns one field's data into the value stored in the query table.
        /// </summary>
        static object QValue(oSurfaceField f, oSurfaceFieldData d, Dictionary<int, string> lookups)
        {
            // With no data row, types 4, 5 and 8 store 0 and the rest store "".
            if (d == null) return f.surfaceFieldTypeId == 4 || f.surfaceFieldTypeId == 5 || f.surfaceFieldTypeId == 8 ? (object)0 : "";
            switch (f.surfaceFieldTypeId)
            {
                case 4: return d.surfaceFieldValueNum;
                case 5: return Convert.ToDouble(d.surfaceFieldValueDecimal);
                // A year of 1901 or earlier, which includes noDate, is stored as ''; other dates
                // keep only the date part.
                case 7: return d.surfaceFieldValueDate.Year > 1901 ? d.surfaceFieldValueDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
                case 8: return d.surfaceFieldValueBool ? 1 : 0;
                case 6:
                // Types 6 and 9 store the lookup's display text when the id is found, and
                // otherwise the plain text value.
                case 9: return d.surfaceFieldLookupID > 0 && lookups.ContainsKey(d.surfaceFieldLookupID) ? lookups[d.surfaceFieldLookupID] : d.surfaceFieldValueChar;
                default: return d.surfaceFieldValueChar;
            }
        }

        /// <summary>
        /// Rebuilds one item's row in the query table: the old row is deleted, then a fresh one is
        /// inserted from the item's current data.
        /// </summary>
        public static void SaveSurfaceItemToQueryTable(int surfaceId, int itemId, bool refresh = false, bool flag = false)
        {
            using (SqliteConnection c = Open())
            {
                string table = QTable(c, surfaceId);
                // Deleting first means the item ends up with no row when the check below returns
                // early.
                Execute(c, null, "DELETE FROM " + table + " WHERE itemId=@p0", itemId);
                ArrayList items = ToList(Select(typeof(oSurfaceItem), "pal_", "recId", itemId.ToString(), ""), typeof(oSurfaceItem));
                // A missing, inactive or deleted item keeps no row in the query table.
                if (items.Count == 0 || !((oSurfaceItem)items[0]).isActive || ((oSurfaceItem)items[0]).isDeleted) return;
                oSurfaceItem item = (oSurfaceItem)items[0];
                // Ordered by recId, so when a field has several data rows the earliest one is
                // used.
                List<oSurfaceFieldData> data = ToList(Select(typeof(oSurfaceFieldData), "pal_", "surfaceItemId", itemId.ToString(), "recId"), typeof(oSurfaceFieldData)).Cast<oSurfaceFieldData>().ToList();
                Dictionary<int, string> lookups = new Dictionary<int, string>();
                // Display text for every lookup id the item's data refers to, read in one query.
                using (SqliteCommand cmd = new SqliteCommand("SELECT recId, display FROM pal_SurfaceLookup WHERE recId IN (SELECT surfaceFieldLookupID FROM pal_SurfaceFieldData WHERE surfaceItemId=@p0)", c))
                {
                    Param(cmd, itemId);
                    using (SqliteDataReader r = cmd.ExecuteReader()) while (r.Read()) lookups[Convert.ToInt32(r.GetValue(0))] = Convert.ToString(r.GetValue(1));
                }
                List<string> cols = qFixed.ToList();
                // Values line up with qFixed; ParentSurfaceItemId starts at 0 and is filled only
                // by a field of that name.
                List<object> values = new List<object> { itemId, item.surfaceId, 0, item.userLink, item.createdBy, ToDb(item.dateCreated), item.isWizardCompleted ? 1 : 0, item.lastTabCompleted };
                foreach (oSurfaceField f in QFields(surfaceId))
                {
                    oSurfaceFieldData d = data.FirstOrDefault(x => x.surfaceFieldID == f.recId);
                    // A field whose name matches a fixed column is not added again. When it is
                    // ParentSurfaceItemId (position 2), its number fills that slot: data 17 gives
                    // ParentSurfaceItemId 17.
                    int at = cols.FindIndex(x => x.Equals(f.surfaceFieldName, StringComparison.OrdinalIgnoreCase));
                    if (at == 2) values[2] = d == null ? 0 : d.surfaceFieldValueNum;
                    if (at >= 0) continue;
                    cols.Add(f.surfaceFieldName);
                    values.Add(QValue(f, d, lookups));
                }
                // Column i binds as @pi, matching the order of values.
                Execute(c, null, "INSERT INTO " + table + " (" + string.Join(",", cols.Select(Quote)) + ") VALUES (" + string.Join(",", cols.Select((x, i) => "@p" + i)) + ")", values.ToArray());
            }
        }

        public static void DeleteSurfaceItemFromQueryTable(int surfaceId, int itemId)
        {
            // QTable runs first, so the table exists even if it was never built.
            using (SqliteConnection c = Open()) Execute(c, null, "DELETE FROM " + QTable(c, surfaceId) + " WHERE itemId=@p0", itemId);
        }

        // Shared by the query and published reads: search is LIKE over every column, filter a code-built WHERE fragment, orderBy raw text.
        static DataTable Query(SqliteConnection c, string table, string itemFilter, int mimicUserId, string search, string filter, string orderBy, int start, int max, bool count, Type entity = null)
        {
            // Builds either a count or one page of a table's rows.
            using (SqliteCommand cmd = c.CreateCommand())
            {
                // itemFilter names the table's item column, which must point to a non-deleted
                // pal_SurfaceItem row. A nonzero mimicUserId also limits rows to items whose
                // userLink equals it.
                string sql = " FROM " + table + " WHERE " + itemFilter + " IN (SELECT recId FROM pal_SurfaceItem WHERE isDeleted=0" + (mimicUserId != 0 ? " AND userLink=" + Param(cmd, mimicUserId) : "") + ")";
                if (!string.IsNullOrWhiteSpace(search))
                {
                    // One parameter serves every column's LIKE: a search for "ab" binds "%ab%" and
                    // matches when any column contains it.
                    string p = Param(cmd, "%" + search.Trim() + "%");
                    sql += " AND (" + string.Join(" OR ", TableColumns(c, table).Select(x => Quote(x) + " LIKE " + p)) + ")";
                }
                // filter is inserted as written inside parentheses and ANDed with the rest.
                if (!string.IsNullOrWhiteSpace(filter)) sql += " AND (" + filter + ")";
                // LIMIT -1 means no limit in SQLite, so maxRows 0 returns every row. Example:
                // start 20, max 10 returns the 21st to 30th rows; a negative start counts as 0.
                if (count) cmd.CommandText = "SELECT COUNT(*)" + sql;
                else cmd.CommandText = "SELECT *" + sql + OrderBy(orderBy) + " LIMIT " + Param(cmd, max > 0 ? max : -1) + " OFFSET " + Param(cmd, Math.Max(start, 0));
                // A count result is never typed by the entity; its single integer column infers as
                // int.
                return Load(cmd, table, count ? null : entity);
            }
        }

        /// <summary>
        /// parentItemId above 0 filters by the ParentSurfaceItemId column, which the table must
        /// have. Rows are ordered by the item column ascending, with rowLimit 0 meaning no cap.
        /// </summary>
        static DataTable Children(SqliteConnection c, string table, string itemColumn, int parentItemId, int rowLimit, Type entity = null)
        {
            using (SqliteCommand cmd = c.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM " + table + " WHERE " + itemColumn + " IN (SELECT recId FROM pal_SurfaceItem WHERE isDeleted=0)"
                    + (parentItemId > 0 ? " AND ParentSurfaceItemId=" + Param(cmd, parentItemId) : "") + " ORDER BY " + itemColumn + " LIMIT " + Param(cmd, rowLimit > 0 ? rowLimit : -1);
                return Load(cmd, table, entity);
            }
        }

        public static int GetSurfaceQueryDataCount(int surfaceId, int mimicUserId, string search, string filter, bool flag = false)
        {
            // The count query returns one row with one column.
            using (SqliteConnection c = Open()) return Convert.ToInt32(Query(c, QTable(c, surfaceId), "itemId", mimicUserId, search, filter, "", 0, 0, true).Rows[0][0]);
        }

        public static DataTable GetSurfaceQueryDataPaged(int surfaceId, int startIndex, int maxRows, string orderBy, string search, int userId, int mimicUserId, string filter, bool flag = false, bool flag2 = false)
        {
            // With no order given, the newest items come first (itemId DESC).
            using (SqliteConnection c = Open()) return Query(c, QTable(c, surfaceId), "itemId", mimicUserId, search, filter, string.IsNullOrWhiteSpace(orderBy) ? "itemId DESC" : orderBy, startIndex, maxRows, false);
        }

        public static DataTable GetSurfaceQueryItemData(int surfaceId, int itemId, bool flag = false)
        {
            using (SqliteConnection c = Open())
            using (SqliteCommand cmd = c.CreateCommand())
            {
                // Returns the item's row, or an empty table when it has none.
                cmd.CommandText = "SELECT * FROM " + QTable(c, surfaceId) + " WHERE itemId=" + Param(cmd, itemId);
                return Load(cmd, "q");
            }
        }

        // parentItemId 0 = every row; rowLimit > 0 caps the rows.
        public static DataTable GetChildSurfaceQueryData(int childSurfaceId, int parentItemId, int rowLimit = 0, bool flag = false)
        {
            using (SqliteConnection c = Open()) return Children(c, QTable(c, childSurfaceId), "itemId", parentItemId, rowLimit);
        }

        public static DataTable GetChildSurfaceQueryDataSummarized(int childSurfaceId, int parentItemId, int rowLimit, bool flag = false)
        {
            // Gives the same rows as GetChildSurfaceQueryData.
            return GetChildSurfaceQueryData(childSurfaceId, parentItemId, rowLimit);
        }

        public static DataTable GetSurfaceDataAll(int surfaceId, bool activeOnly, bool flag)
        {
            // parentItemId 0 and rowLimit 0 return every row whose item is not deleted.
            return GetChildSurfaceQueryData(surfaceId, 0, 0);
        }

        // Sum of a number/decimal field over the child surface's items whose ParentSurfaceItemId field holds parentItemId.
        public static decimal GetSurfaceAggregationSum(int childSurfaceId, int fieldRecId, int parentItemId, bool flag = false)
        {
            using (SqliteConnection c = Open())
            using (SqliteCommand cmd = c.CreateCommand())
            {
                // The three parameters are made once and reused; the surface parameter appears
                // twice in the text.
                string s = Param(cmd, childSurfaceId), f = Param(cmd, fieldRecId), p = Param(cmd, parentItemId);
                // Each data row adds its number and decimal values together. COALESCE turns the
                // NULL SUM of no rows into 0. The parent link is the child surface's field named
                // ParentSurfaceItemId, compared by its number value, and only active, non-deleted
                // items count.
                cmd.CommandText = "SELECT COALESCE(SUM(d.surfaceFieldValueNum + d.surfaceFieldValueDecimal), 0) FROM pal_SurfaceFieldData d JOIN pal_SurfaceItem i ON i.recId = d.surfaceItemId"
                    + " WHERE d.surfaceFieldID = " + f + " AND i.surfaceId = " + s + " AND i.isActive = 1 AND i.isDeleted = 0 AND d.surfaceItemId IN (SELECT pd.surfaceItemId FROM pal_SurfaceFieldData pd"
                    + " JOIN pal_SurfaceField pf ON pf.recId = pd.surfaceFieldID WHERE pf.surfaceId = " + s + " AND pf.surfaceFieldName = 'ParentSurfaceItemId' AND pd.surfaceFieldValueNum = " + p + ")";
                return Convert.ToDecimal(cmd.ExecuteScalar(), CultureInfo.InvariantCulture);
            }
        }

        // ---- published surfaces: publ_<surface name>, one typed row per item ----

        // The published row's class (o<surface name>) types the columns of the published reads.
        static string PublTable(int surfaceId, out Type entity)
        {
            // Surface throws for an unknown id before any table name is built.
            string name = Surface(surfaceId).name;
            // entity is null when no class of that name exists in this assembly; Load then infers
            // the column types.
            entity = typeof(xData).Assembly.GetType("framework_business.o" + name);
            return Quote("publ_" + name);
        }

        public static int GetPublishedSurfaceDataCount(int surfaceId, int mimicUserId, string search, string filter, bool flag = false)
        {
            Type t;
            // Uses the published table's itemID column as the item column.
            using (SqliteConnection c = Open()) return Convert.ToInt32(Query(c, PublTable(surfaceId, out t), "itemID", mimicUserId, search, filter, "", 0, 0, true).Rows[0][0]);
        }

        public static DataTable GetPublishedSurfaceDataPaged(int surfaceId, int startIndex, int maxRows, string orderBy, string search, int userId, int mimicUserId, string filter, bool flag = false, bool flag2 = false, bool flag3 = false, string extra = "")
        {
            Type t;
            // With no order given, the newest items come first (itemID DESC); the page is typed by
            // the published class when one exists.
            using (SqliteConnection c = Open()) return Query(c, PublTable(surfaceId, out t), "itemID", mimicUserId, search, filter, string.IsNullOrWhiteSpace(orderBy) ? "itemID DESC" : orderBy, startIndex, maxRows, false, t);
        }

        public static DataTable GetChildPublishedSurfaceData(int childSurfaceId, int parentItemId, int userId, int rowLimit, string extra = "", bool flag = false, bool flag2 = false)
        {
            Type t;
            // Children in the published table, typed by the published class when found.
            using (SqliteConnection c = Open()) return Children(c, PublTable(childSurfaceId, out t), "itemID", parentItemId, rowLimit, t);
        }

        public static void DeletePublishedSurfaceItem(int surfaceId, int itemId)
        {
            Type t;
            // Removes only the published row; the item and its field data stay untouched.
            using (SqliteConnection c = Open()) Execute(c, null, "DELETE FROM " + PublTable(surfaceId, out t) + " WHERE itemID=@p0", itemId);
        }
    }
}
