// Stands in for SQL Server's query engine: runs the T-SQL that SqlClient callers send on SQLite
// (Mono.Data.Sqlite). It maps the T-SQL forms in use to SQLite (types, IDENTITY, N'..', ISNULL,
// STRING_AGG), keeps stored procedures (CREATE PROCEDURE, EXEC by position or by name) and types
// each result column as SQL Server would. Statements in a batch or a procedure body end with ';';
// GO separates batches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
	public class TSqlEngine : IDisposable
	{
		public enum ColumnType { Int, BigInt, Bit, Float, Decimal, DateTime, NVarChar }

		public class Column
		{
			public string Name;
			public ColumnType Type;
			public byte Precision;
			public byte Scale;
			public bool Long;
		}

		public class Result
		{
			public List<Column> Columns;
			public List<object[]> Rows;
			public long Count = -1;
			public string Procedure;
			public bool ProcedureEnd;
			public string Error;
			public int ErrorNumber;
		}

		private class SqlError : Exception
		{
			public readonly int Number;
			public SqlError(int number, string message) : base(message) { Number = number; }
		}

		private class Parameter
		{
			public string Name;
			public string Type;
			public string Default;
		}

		private static readonly string[] DateFormats =
		{
			"yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF",
			"yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF"
		};

		private readonly SqliteConnection connection;

		public TSqlEngine(string dbFile)
		{
			connection = new SqliteConnection("Data Source=" + (dbFile ?? ":memory:"));
			connection.Open();
			using (SqliteCommand cmd = new SqliteCommand("CREATE TABLE IF NOT EXISTS sys_procedures (name TEXT PRIMARY KEY COLLATE NOCASE, definition TEXT)", connection))
			{
				cmd.ExecuteNonQuery();
			}
		}

		public void Dispose()
		{
			connection.Close();
		}

		// Runs every batch (GO lines separate them); the first error ends the run.
		public List<Result> ExecuteBatch(string text)
		{
			List<Result> results = new List<Result>();
			string procedure = null;
			try
			{
				// SQL Server itself rejects GO, which only client tools treat as a batch
				// separator; here a line holding just GO (with an optional ';') splits the text
				// into batches that run one after another.
				foreach (string batch in Regex.Split(StripComments(text), @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
				{
					if (Regex.IsMatch(batch, @"^\s*CREATE\s+PROC(EDURE)?\b", RegexOptions.IgnoreCase))
					{
						CreateProcedure(batch);
						results.Add(new Result());
						continue;
					}
					foreach (string statement in Split(batch, ';'))
					{
						RunStatement(statement, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), null, results, ref procedure);
					}
				}
			}
			catch (SqlError e)
			{
				// The first error ends the whole run, so later batches never run. Unlike a SQL
				// Server client sending each GO batch separately, where later batches would still
				// run.
				results.Add(new Result { Error = e.Message, ErrorNumber = e.Number, Procedure = procedure });
			}
			return results;
		}

		private void RunStatement(string statement, Dictionary<string, object> variables, string procedure, List<Result> results, ref string errorProcedure)
		{
			string s = statement.Trim();
			if (s.Length == 0)
			{
				return;
			}
			errorProcedure = procedure;
			string keyword = Regex.Match(s, @"^\w+").Value.ToUpperInvariant();
			if (keyword == "EXEC" || keyword == "EXECUTE")
			{
				Exec(s.Substring(keyword.Length), variables, results, ref errorProcedure);
				errorProcedure = procedure;
				return;
			}
			Result result = Query(Translate(s), variables);
			result.Procedure = procedure;
			if (result.Columns == null && (keyword == "INSERT" || keyword == "UPDATE" || keyword == "DELETE"))
			{
				result.Count = result.Count < 0 ? 0 : result.Count;
			}
			else if (result.Columns == null)
			{
				result.Count = -1;
			}
			results.Add(result);
		}

		private Result Query(string sql, Dictionary<string, object> variables)
		{
			Result result = new Result();
			try
			{
				using (SqliteCommand cmd = new SqliteCommand(sql, connection))
				{
					foreach (Match m in Regex.Matches(sql, @"(?<![\w@])@(\w+)"))
					{
						object value;
						if (!cmd.Parameters.Contains("@" + m.Groups[1].Value) && variables.TryGetValue(m.Groups[1].Value, out value))
						{
							cmd.Parameters.Add(new SqliteParameter("@" + m.Groups[1].Value, value ?? DBNull.Value));
						}
					}
					using (SqliteDataReader reader = cmd.ExecuteReader())
					{
						if (reader.FieldCount > 0)
						{
							string[] declared = new string[reader.FieldCount];
							for (int i = 0; i < declared.Length; i++)
							{
								declared[i] = reader.GetDataTypeName(i);
							}
							result.Rows = new List<object[]>();
							while (reader.Read())
							{
								object[] row = new object[reader.FieldCount];
								for (int i = 0; i < row.Length; i++)
								{
									object v = reader.GetValue(i);
									row[i] = v is DBNull ? null : v;
								}
								result.Rows.Add(row);
							}
							result.Columns = new List<Column>();
							for (int i = 0; i < declared.Length; i++)
							{
								result.Columns.Add(TypeColumn(reader.GetName(i), declared[i], result.Rows, i));
							}
							result.Count = result.Rows.Count;
						}
						else
						{
							result.Count = reader.RecordsAffected;
						}
					}
				}
			}
			catch (SqliteException e)
			{
				string message = Regex.Replace(e.Message, @"^SQLite error\s*", "").Trim();
				Match table = Regex.Match(message, @"^no such table: (\S+)");
				// Apart from a missing table (208), every SQLite error is reported as number 50000
				// with SQLite's own message, unlike SQL Server, which gives each kind of error its
				// own number and text.
				throw table.Success ? new SqlError(208, "Invalid object name '" + table.Groups[1].Value + "'.") : new SqlError(50000, message);
			}
			return result;
		}

		private static Dictionary<string, object> Args(params object[] pairs)
		{
			Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < pairs.Length; i += 2)
			{
				args[((string)pairs[i]).TrimStart('@')] = pairs[i + 1];
			}
			return args;
		}

		/******** types ***********************************************************/

		// Gives the column the SQL Server type of its declaration, or for an expression the type its
		// values show (integers, real numbers, text, ISO date text as datetime; all NULL as int), and
		// converts the values to it.
		private static Column TypeColumn(string name, string declared, List<object[]> rows, int index)
		{
			Column c = new Column { Name = name ?? "" };
			string baseType = Regex.Match(declared ?? "", @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
			switch (baseType)
			{
				case "int": case "smallint": case "tinyint": c.Type = ColumnType.Int; break;
				case "bigint": c.Type = ColumnType.BigInt; break;
				case "bit": c.Type = ColumnType.Bit; break;
				case "float": case "real": case "double": c.Type = ColumnType.Float; break;
				case "decimal": case "numeric":
					c.Type = ColumnType.Decimal;
					Match ps = Regex.Match(declared, @"\(\s*(\d+)\s*(,\s*(\d+)\s*)?\)");
					c.Precision = ps.Success ? byte.Parse(ps.Groups[1].Value) : (byte)18;
					c.Scale = ps.Groups[3].Success ? byte.Parse(ps.Groups[3].Value) : (byte)0;
					break;
				case "datetime": case "smalldatetime": case "datetime2": case "date": c.Type = ColumnType.DateTime; break;
				case "char": case "varchar": case "nchar": case "nvarchar": case "ntext": c.Type = ColumnType.NVarChar; break;
				default: c.Type = InferType(rows, index); break;
			}
			foreach (object[] row in rows)
			{
				row[index] = ConvertValue(row[index], c.Type);
				if (c.Type == ColumnType.NVarChar && row[index] != null && ((string)row[index]).Length > 4000)
				{
					c.Long = true;
				}
			}
			return c;
		}

		private static ColumnType InferType(List<object[]> rows, int index)
		{
			bool any = false, allInt = true, allNumber = true, allDate = true, allBool = true;
			foreach (object[] row in rows)
			{
				object v = row[index];
				if (v == null)
				{
					continue;
				}
				any = true;
				allBool &= v is bool;
				allInt &= v is long || v is int;
				allNumber &= v is long || v is int || v is double || v is decimal;
				DateTime d;
				allDate &= v is DateTime || (v is string && DateTime.TryParseExact((string)v, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d));
			}
			if (!any) return ColumnType.Int;
			if (allBool) return ColumnType.Bit;
			if (allInt)
			{
				foreach (object[] row in rows)
				{
					if (row[index] != null && (Convert.ToInt64(row[index]) > int.MaxValue || Convert.ToInt64(row[index]) < int.MinValue)) return ColumnType.BigInt;
				}
				return ColumnType.Int;
			}
			// Any mix of numbers, including literals such as 1.5, comes out as float, unlike SQL
			// Server, which types a literal with a decimal point as numeric.
			if (allNumber) return ColumnType.Float;
			// Text in an ISO date form becomes datetime, unlike SQL Server, where a string literal
			// stays varchar.
			if (allDate) return ColumnType.DateTime;
			return ColumnType.NVarChar;
		}

		private static object ConvertValue(object v, ColumnType type)
		{
			if (v == null)
			{
				return null;
			}
			CultureInfo inv = CultureInfo.InvariantCulture;
			try
			{
				switch (type)
				{
					case ColumnType.Int: return Convert.ToInt32(v, inv);
					case ColumnType.BigInt: return Convert.ToInt64(v, inv);
					case ColumnType.Bit: return v is string ? ((string)v == "1" || string.Equals((string)v, "true", StringComparison.OrdinalIgnoreCase)) : Convert.ToBoolean(v, inv);
					case ColumnType.Float: return Convert.ToDouble(v, inv);
					case ColumnType.Decimal: return Convert.ToDecimal(v, inv);
					case ColumnType.DateTime: return v is string ? DateTime.ParseExact((string)v, DateFormats, inv, DateTimeStyles.None) : Convert.ToDateTime(v, inv);
					default: return v is byte[] ? BitConverter.ToString((byte[])v).Replace("-", "") : Convert.ToString(v, inv);
				}
			}
			catch (FormatException)
			{
				throw new SqlError(245, "Conversion failed when converting the value '" + v + "' to data type " + type.ToString().ToLowerInvariant() + ".");
			}
		}

		/******** procedures ***********************************************************/

		private void CreateProcedure(string batch)
		{
			Match m = Regex.Match(batch, @"^\s*CREATE\s+PROC(EDURE)?\s+([\w\.\[\]]+)", RegexOptions.IgnoreCase);
			// The schema part is dropped, so names such as dbo.p and x.p are one procedure here,
			// unlike SQL Server, which keeps a procedure of the same name apart in each schema.
			string name = CleanName(m.Groups[2].Value);
			// Only stored procedures are checked for a clash, unlike SQL Server, whose error 2714
			// also covers tables and other objects of that name.
			if (Query("SELECT name FROM sys_procedures WHERE name = @name", Args("@name", name)).Rows.Count > 0)
			{
				throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
			}
			// Only the header is checked when the procedure is created. Syntax errors in the body
			// show only on EXEC, unlike SQL Server, which parses the body at CREATE.
			ParseProcedure(batch);
			Query("INSERT INTO sys_procedures (name, definition) VALUES (@name, @definition)", Args("@name", name, "@definition", batch.Trim()));
		}

		// Splits "CREATE PROCEDURE name [(] @p type [= default], ... [)] AS body" into its
		// parameters and body statements.
		private static List<Parameter> ParseProcedure(string definition, List<string> body = null)
		{
			Match m = Regex.Match(definition, @"^\s*CREATE\s+PROC(EDURE)?\s+[\w\.\[\]]+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			string rest = m.Groups[2].Value;
			int asIndex = FindTopLevel(rest, @"\bAS\b");
			if (asIndex < 0)
			{
				throw new SqlError(156, "Incorrect syntax: AS expected in the procedure.");
			}
			string header = rest.Substring(0, asIndex).Trim();
			if (header.StartsWith("(") && header.EndsWith(")"))
			{
				header = header.Substring(1, header.Length - 2);
			}
			List<Parameter> parameters = new List<Parameter>();
			foreach (string part in Split(header, ','))
			{
				Match p = Regex.Match(part.Trim(), @"^@(\w+)\s+(.+?)(\s*=\s*(.+?))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (p.Success)
				{
					parameters.Add(new Parameter { Name = p.Groups[1].Value, Type = p.Groups[2].Value.Trim(), Default = p.Groups[3].Success ? p.Groups[4].Value : null });
				}
				else if (part.Trim().Length > 0)
				{
					throw new SqlError(102, "Incorrect syntax near '" + part.Trim() + "'.");
				}
			}
			if (body != null)
			{
				string text = rest.Substring(asIndex + 2).Trim();
				Match block = Regex.Match(text, @"^BEGIN\b(.*)\bEND\s*;?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				body.AddRange(Split(block.Success ? block.Groups[1].Value : text, ';'));
			}
			return parameters;
		}

		private void Exec(string call, Dictionary<string, object> variables, List<Result> results, ref string errorProcedure)
		{
			Match m = Regex.Match(call, @"^\s*([\w\.\[\]]+)(.*)$", RegexOptions.Singleline);
			string name = CleanName(m.Groups[1].Value);
			Result found = Query("SELECT definition FROM sys_procedures WHERE name = @name", Args("@name", name));
			if (found.Rows.Count == 0)
			{
				throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
			}
			List<string> body = new List<string>();
			List<Parameter> parameters = ParseProcedure((string)found.Rows[0][0], body);

			Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			List<string> args = Split(m.Groups[2].Value, ',');
			for (int i = 0; i < args.Count; i++)
			{
				string arg = args[i].Trim();
				if (arg.Length == 0 && args.Count == 1)
				{
					break;
				}
				// A positional argument may follow a named one here, unlike SQL Server, which
				// rejects that with error 119.
				Match named = Regex.Match(arg, @"^@(\w+)\s*=\s*(.*)$", RegexOptions.Singleline);
				Parameter target = null;
				if (named.Success)
				{
					target = parameters.Find(p => string.Equals(p.Name, named.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
					if (target == null)
					{
						throw new SqlError(8145, "@" + named.Groups[1].Value + " is not a parameter for procedure " + name + ".");
					}
					arg = named.Groups[2].Value;
				}
				else if (i < parameters.Count)
				{
					target = parameters[i];
				}
				else
				{
					throw new SqlError(8144, "Procedure or function " + name + " has too many arguments specified.");
				}
				if (!arg.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase))
				{
					values[target.Name] = ToParameterType(Literal(arg, variables), arg, target.Type);
				}
			}
			foreach (Parameter p in parameters)
			{
				if (!values.ContainsKey(p.Name))
				{
					if (p.Default == null)
					{
						throw new SqlError(201, "Procedure or function '" + name + "' expects parameter '@" + p.Name + "', which was not supplied.");
					}
					values[p.Name] = ToParameterType(Literal(p.Default, variables), p.Default.Trim(), p.Type);
				}
			}
			foreach (string statement in body)
			{
				RunStatement(statement, values, name, results, ref errorProcedure);
			}
			results.Add(new Result { ProcedureEnd = true, Procedure = name });
		}

		private static object Literal(string text, Dictionary<string, object> variables)
		{
			string t = text.Trim();
			if (t.Equals("NULL", StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}
			Match s = Regex.Match(t, @"^N?'(.*)'$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			if (s.Success)
			{
				return s.Groups[1].Value.Replace("''", "'");
			}
			object value;
			if (t.StartsWith("@") && variables.TryGetValue(t.Substring(1), out value))
			{
				return value;
			}
			long l;
			if (long.TryParse(t, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
			{
				return l;
			}
			double d;
			if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				return d;
			}
			throw new SqlError(102, "Incorrect syntax near '" + t + "'.");
		}

		// Converts an argument to the parameter's declared type as SQL Server does on EXEC.
		private static object ToParameterType(object value, string literal, string type)
		{
			if (value == null)
			{
				return null;
			}
			string baseType = Regex.Match(type, @"^\w+").Value.ToLowerInvariant();
			string text = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
			switch (baseType)
			{
				case "int": case "bigint": case "smallint": case "tinyint": case "bit":
					long l;
					double d;
					// For a bit parameter an integer such as 5 stays 5, unlike SQL Server, which
					// stores any nonzero value as 1.
					if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) return l;
					if (!(value is string) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (long)d;
					if (baseType == "bit" && (text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("false", StringComparison.OrdinalIgnoreCase))) return text.Length == 4 ? 1L : 0L;
					throw new SqlError(8114, "Error converting data type varchar to " + baseType + ".");
				case "decimal": case "numeric": case "float": case "real":
					double f;
					// Decimal and numeric arguments stay double, with no rounding to the declared
					// scale as SQL Server does.
					if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
					throw new SqlError(8114, "Error converting data type varchar to " + baseType + ".");
				default:
					// Text arguments keep their full length, unlike SQL Server, which cuts a value
					// longer than the parameter's declared length.
					if (value is string || literal.StartsWith("@")) return value is string ? value : text;
					return literal; // a number keeps its digits as written
			}
		}

		/******** translation ***********************************************************/

		// Rewrites one T-SQL statement into SQLite's dialect, leaving string literals alone.
		private static string Translate(string statement)
		{
			bool createTable = Regex.IsMatch(statement, @"^CREATE\s+TABLE\b", RegexOptions.IgnoreCase);
			return MapCode(statement, code =>
			{
				RegexOptions o = RegexOptions.IgnoreCase;
				code = Regex.Replace(code, @"\bISNULL\s*\(", "IFNULL(", o);
				code = Regex.Replace(code, @"\bSTRING_AGG\s*\(", "group_concat(", o);
				code = Regex.Replace(code, @"(\[dbo\]|\bdbo)\.", "", o);
				if (createTable)
				{
					code = Regex.Replace(code, @"\b\w*int\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", o);
					code = Regex.Replace(code, @"\b(NON)?CLUSTERED\b", "", o);
					code = Regex.Replace(code, @"\b(n?var)?n?char\b\s*(\(\s*(\d+|max)\s*\))?", "$0 COLLATE NOCASE", o);
				}
				return Regex.Replace(code, @"\(\s*max\s*\)", "", o);
			});
		}

		private static string CleanName(string name)
		{
			string[] parts = name.Replace("[", "").Replace("]", "").Split('.');
			return parts[parts.Length - 1];
		}

		// Applies map to the text outside string literals; an N before a literal is dropped.
		private static string MapCode(string text, Func<string, string> map)
		{
			StringBuilder sb = new StringBuilder();
			int start = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] != '\'')
				{
					continue;
				}
				string code = text.Substring(start, i - start);
				code = Regex.Replace(code, @"(?<![\w@#])[Nn]$", "");
				sb.Append(map(code));
				int end = i + 1;
				while (end < text.Length && !(text[end] == '\'' && (end + 1 >= text.Length || text[end + 1] != '\'')))
				{
					end += text[end] == '\'' ? 2 : 1;
				}
				sb.Append(text, i, Math.Min(end + 1, text.Length) - i);
				i = end;
				start = end + 1;
			}
			if (start < text.Length)
			{
				sb.Append(map(text.Substring(start)));
			}
			return sb.ToString();
		}

		// Splits at separators outside literals, brackets and parentheses.
		private static List<string> Split(string text, char separator)
		{
			List<string> parts = new List<string>();
			int start = 0;
			Scan(text, (i, depth) =>
			{
				if (text[i] == separator && depth == 0)
				{
					parts.Add(text.Substring(start, i - start));
					start = i + 1;
				}
				return i;
			});
			parts.Add(text.Substring(start));
			return parts;
		}

		// Index of the first match of pattern outside literals and parentheses, or -1.
		private static int FindTopLevel(string text, string pattern)
		{
			int found = -1;
			Scan(text, (i, depth) =>
			{
				if (depth == 0 && Regex.Match(text.Substring(i), "^" + pattern, RegexOptions.IgnoreCase).Success && (i == 0 || !char.IsLetterOrDigit(text[i - 1]) && text[i - 1] != '_' && text[i - 1] != '@'))
				{
					found = i;
					return text.Length;
				}
				return i;
			});
			return found;
		}

		// Drops -- and /* */ comments outside literals; a block comment leaves a space.
		private static string StripComments(string text)
		{
			StringBuilder sb = new StringBuilder();
			int start = 0;
			Scan(text, (i, depth) =>
			{
				bool line = string.CompareOrdinal(text, i, "--", 0, 2) == 0;
				if (!line && string.CompareOrdinal(text, i, "/*", 0, 2) != 0)
				{
					return i;
				}
				int end = line ? text.IndexOf('\n', i) : text.IndexOf("*/", i + 2, StringComparison.Ordinal);
				end = end < 0 ? text.Length : line ? end : end + 2;
				sb.Append(text, start, i - start).Append(line ? "" : " ");
				start = end;
				return end - 1;
			});
			return sb.Append(text, start, text.Length - start).ToString();
		}

		// Hands code the index of each character outside literals and brackets, parentheses aside,
		// with the parenthesis depth there; code returns the index of the last character it took.
		private static void Scan(string text, Func<int, int, int> code)
		{
			int depth = 0;
			char quote = '\0';
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (quote != '\0')
				{
					if (ch == quote) quote = '\0';
				}
				else if (ch == '\'' || ch == '"') quote = ch;
				else if (ch == '[') quote = ']';
				else if (ch == '(') depth++;
				else if (ch == ')') depth--;
				else i = code(i, depth);
			}
		}
	}
}
