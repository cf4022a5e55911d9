/*
 * Declares stub methods that let LINQ to Entities queries call PostgreSQL server functions. Each
 * method carries an EdmFunction attribute naming a function in the Devart.Data.PostgreSql store
 * namespace, and Entity Framework's query translator puts that function into the generated SQL
 * instead of running the C# body. Every body just throws NotSupportedException, so a call works
 * only inside a query expression the translator sees, never on objects already in memory.
 * Overloads that share a store name differ only in CLR parameter types, which lets the C# compiler
 * pick one and the translator match the store overload with those types. Nullable parameter and
 * return types let nullable columns and SQL NULL results pass through.
 */
using System;

using System.Data.Objects.DataClasses;

namespace Devart.Data.PostgreSql.Entity
{
	/// <summary>
	/// Defines PostgreSQL store functions for use in LINQ to Entities queries.
	/// </summary>
	public class PgSqlFunctions
	{
		/// <summary>
		/// LIKE matches the whole value, with % for any run of characters and _ for exactly one,
		/// and is case-sensitive: 'report' LIKE 'rep%' is true, but 'my report' LIKE 'rep%' is
		/// false because the match is anchored at the start.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "like")]
		public static bool Like(string value, string pattern)
		{
			// Reached only when the method runs as ordinary C#, for example in a Where applied
			// after AsEnumerable; inside a translated query this body never executes.
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The third argument names the escape character, so with escape '!' the pattern '100!%'
		/// matches only the literal text '100%' rather than anything starting with '100'. Both Like
		/// overloads share one store name, and the argument count decides which one is bound.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "like")]
		public static bool Like(string value, string pattern, string escape)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// ILIKE is PostgreSQL's case-insensitive LIKE: 'Report' ILIKE 'rep%' is true where Like
		/// gives false. Anchoring and the % and _ wildcards work as in Like.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ilike")]
		public static bool ILike(string value, string pattern)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Escape handling is the same as in the three-argument Like, only with case-insensitive
		/// matching.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ilike")]
		public static bool ILike(string value, string pattern, string escape)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// SIMILAR TO keeps the % and _ wildcards of LIKE and adds regular-expression operators
		/// such as |, *, + and grouping with parentheses: 'abc' SIMILAR TO '(a|x)%' is true. As
		/// with LIKE, the pattern has to match the whole value, not just a part of it.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "similar_to")]
		public static bool SimilarTo(string value, string pattern)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The escape argument makes the named character turn the next wildcard or operator into a
		/// literal, as in the escape overload of Like.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "similar_to")]
		public static bool SimilarTo(string value, string pattern, string escape)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// bit_length counts bits, which is eight times the byte length in the server encoding:
		/// 'abcd' gives 32. The int? result carries NULL through when the argument is NULL.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "bit_length")]
		public static int? BitLength(string arg)
		{
			// Calling this in client-side code after the query has been materialised lands here,
			// so such a projection fails at run time even though it compiles.
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// char_length counts characters, not bytes, so under UTF-8 the two-character string 'né'
		/// gives 2 while OctetLength gives 3.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "char_length")]
		public static int? CharLength(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// character_length is the SQL-standard spelling of char_length and yields the same count;
		/// it is bound to its own store name, so it resolves in the store schema separately from
		/// CharLength.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "character_length")]
		public static int? CharacterLength(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Case conversion happens on the server under the database's locale, so for non-ASCII
		/// letters the result may not match String.ToLower run in .NET.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "lower")]
		public static string Lower(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Counts bytes in the server encoding; for plain ASCII text it equals char_length, for
		/// example 'abc' gives 3 either way.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "octet_length")]
		public static int? OctetLength(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Positions are 1-based: Substring('hello', 2) returns 'ello'. The int? start lets a
		/// nullable column supply the position, and a NULL start gives a NULL result.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "substring")]
		public static string Substring(string arg, int? from)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// count is a length, not an end position: Substring('hello', 2, 3) returns 'ell'. Unlike
		/// String.Substring in .NET, running past the end does not throw; the server clips, so
		/// Substring('hi', 2, 10) returns 'i'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "substring")]
		public static string Substring(string arg, int? from, int? count)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Removes leading and trailing spaces only; spaces between words stay, so '  a b  '
		/// becomes 'a b'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "trim")]
		public static string Trim(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Subject to the same server locale rules for case as Lower.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "upper")]
		public static string Upper(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Only the first character counts: 'Abc' gives 65, and an empty string gives 0. Under
		/// UTF-8 a non-ASCII first character yields its Unicode code point.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ascii")]
		public static int? Ascii(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// With one argument btrim strips spaces from both ends, giving the same result as Trim.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "btrim")]
		public static string Btrim(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// arg2 is a set of characters, not a substring: Btrim('xxhiyx', 'xy') strips any x or y
		/// from both ends and returns 'hi'. Trimming stops at the first character outside the set.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "btrim")]
		public static string Btrim(string arg1, string arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Chr(65) returns 'A'. The server rejects Chr(0) because text cannot hold a NUL character,
		/// so the whole query fails instead of returning an empty string.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "chr")]
		public static string Chr(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Encoding names travel as plain strings; a name the server does not know makes it reject
		/// the query rather than fall back to a default.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "convert")]
		public static string Convert(string arg, string dest_encoding)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Here the source encoding is named explicitly as the middle argument, ahead of the
		/// destination encoding.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "convert")]
		public static string Convert(string arg, string src_encoding, string dest_encoding)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Turns text into bytes according to the format named in type, such as 'hex' or 'base64':
		/// Decode('414243', 'hex') gives the three bytes 0x41, 0x42 and 0x43 as a byte[].
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "decode")]
		public static byte[] Decode(string arg, string type)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The inverse of Decode: the bytes 0x41 0x42 0x43 encoded with 'base64' give 'QUJD'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "encode")]
		public static string Encode(byte[] data, string type)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Same store name with the data typed as string; C# overload resolution picks this one
		/// whenever the first argument is a string rather than byte[].
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "encode")]
		public static string Encode(string data, string type)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Upper-cases the first letter of each word and lower-cases the rest, with words split at
		/// non-alphanumeric characters: 'hELLO wORLD' becomes 'Hello World'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "initcap")]
		public static string Initcap(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// For text this counts characters, the same result as CharLength.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "length")]
		public static int? Length(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Pads on the left with spaces up to len characters; a longer value is cut from the right,
		/// so Lpad('abcdef', 3) returns 'abc', not 'def'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "lpad")]
		public static string Lpad(string arg, int? len)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// fill_text repeats as often as needed and is cut to fit: Lpad('7', 4, '0') gives '0007',
		/// and Lpad('hi', 5, 'xy') gives 'xyxhi'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "lpad")]
		public static string Lpad(string arg, int? len, string fill_text)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Strips spaces from the left end only; trailing spaces remain.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ltrim")]
		public static string Ltrim(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Ltrim('zzytest', 'xyz') gives 'test'; trimming stops at the first character outside the
		/// set, so later x, y or z characters are kept.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ltrim")]
		public static string Ltrim(string arg, string characters_text)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the hash as 32 lowercase hex characters, computed over the text's bytes in the
		/// server encoding, so non-ASCII input can hash differently from a .NET hash of the same
		/// string in another encoding.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "md5")]
		public static string Md5(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Reports the encoding name of the connection the query runs on, for example 'UTF8'; it
		/// takes no arguments.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "pg_client_encoding")]
		public static string PgClientEncoding()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Adds double quotes only when needed: users comes back unchanged, while Order Items comes
		/// back wrapped in double quotes, with any embedded double quote doubled.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "quote_ident")]
		public static string QuoteIdent(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Wraps the value in single quotes and doubles each quote inside it, so O'Neil becomes
		/// 'O''Neil'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "quote_literal")]
		public static string QuoteLiteral(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Uses POSIX regular expressions and, without flags, replaces only the first match:
		/// RegexpReplace('a1b22', '[0-9]+', '#') gives 'a#b22'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "regexp_replace")]
		public static string RegexpReplace(string arg, string pattern, string replacement)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// flags changes the matching: 'g' replaces every match and 'i' ignores case, so the
		/// previous example with 'g' gives 'a#b#'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "regexp_replace")]
		public static string RegexpReplace(string arg, string pattern, string replacement, string flags)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Repeat('ab', 3) gives 'ababab'; a count of zero or below gives an empty string, not
		/// NULL.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "repeat")]
		public static string Repeat(string arg, int? num)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Replaces every occurrence, not just the first, and matches case-sensitively:
		/// Replace('a-b-c', '-', '+') gives 'a+b+c'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "replace")]
		public static string Replace(string arg, string from_text, string to_text)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Right-side counterpart of Lpad, with the same cut from the right when the value is
		/// longer: Rpad('abcdef', 3) also returns 'abc'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "rpad")]
		public static string Rpad(string arg, int? len)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Rpad('5', 3, '0') gives '500'; fill_text repeats and is cut to fit, as in Lpad.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "rpad")]
		public static string Rpad(string arg, int? len, string fill_text)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Strips spaces from the right end only.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "rtrim")]
		public static string Rtrim(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Rtrim('test.xx', 'x.') gives 'test'; any trailing mix of the listed characters is
		/// removed.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "rtrim")]
		public static string Rtrim(string arg, string characters_text)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Fields are numbered from 1: SplitPart('a,b,c', ',', 2) gives 'b'. A field number beyond
		/// the last field gives an empty string, not NULL, so a null check in the query will not
		/// catch it.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "split_part")]
		public static string SplitPart(string arg, string delimiter, int? field)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns a 1-based position, or 0 when the substring is absent: Strpos('hello', 'l')
		/// gives 3, whereas String.IndexOf in .NET gives 2 and signals absence with -1.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "strpos")]
		public static int? Strpos(string arg, string substring)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Same 1-based positions as Substring: Substr('hello', 2) gives 'ello'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "substr")]
		public static string Substr(string arg, int? from)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// count is a length: Substr('hello', 2, 3) gives 'ell', exactly as the three-argument
		/// Substring.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "substr")]
		public static string Substr(string arg, int? from, int? count)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Strips accents, turning 'Café' into 'Cafe'; the server handles only a few single-byte
		/// source encodings, so under other database encodings the query fails.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_ascii")]
		public static string ToAscii(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The encoding argument names the source encoding explicitly instead of using the
		/// database's own.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_ascii")]
		public static string ToAscii(string arg, string encoding)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// to_hex prints the value in lowercase hexadecimal: 255 gives 'ff'. This overload takes a
		/// decimal?, so a numeric column can be passed without a cast in C#.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_hex")]
		public static string ToHex(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// A negative 64-bit value prints as its two's-complement bit pattern, so -1 comes back as
		/// sixteen f digits.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_hex")]
		public static string ToHex(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Maps characters position by position from from to to and deletes characters of from that
		/// have no partner: Translate('12345', '143', 'ax') gives 'a2x5', since 1 becomes a, 4
		/// becomes x and 3 is dropped.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "translate")]
		public static string Translate(string arg, string from, string to)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// One overload per numeric CLR type keeps the result type equal to the argument type, so
		/// Abs of a short column stays short?. The server rejects abs of the smallest smallint,
		/// -32768, as out of range rather than wrapping.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "abs")]
		public static short? Abs(short? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The int? overload has the same limit at the smallest 32-bit value.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "abs")]
		public static int? Abs(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The long? overload has the same limit at the smallest 64-bit value.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "abs")]
		public static long? Abs(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "abs")]
		public static double? Abs(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "abs")]
		public static float? Abs(float? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "abs")]
		public static decimal? Abs(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Cube root; unlike Sqrt it accepts negative input: Cbrt(-27) gives -3.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "cbrt")]
		public static double? Cbrt(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Rounds toward positive infinity: 4.2 becomes 5 and -4.2 becomes -4.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ceil")]
		public static double? Ceil(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The decimal? overload keeps the exact numeric type instead of passing through double
		/// precision.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ceil")]
		public static decimal? Ceil(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// ceiling is the SQL-standard name for ceil and gives the same values; it is bound to its
		/// own store name.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ceiling")]
		public static double? Ceiling(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "ceiling")]
		public static decimal? Ceiling(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Converts radians to degrees: Degrees of pi gives 180.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "degrees")]
		public static double? Degrees(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Exp(1) gives e, about 2.718.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "exp")]
		public static double? Exp(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "exp")]
		public static decimal? Exp(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Rounds toward negative infinity: -4.2 becomes -5, whereas Trunc gives -4.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "floor")]
		public static double? Floor(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "floor")]
		public static decimal? Floor(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Natural logarithm; zero or negative input is an error on the server, whereas Math.Log in
		/// .NET returns negative infinity or NaN.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "ln")]
		public static double? Ln(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "ln")]
		public static decimal? Ln(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The one-argument log is base 10, not base e: Log(1000) gives 3, while Math.Log(1000) in
		/// .NET gives about 6.9.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "log")]
		public static double? Log(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "log")]
		public static decimal? Log(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The base comes first: Log(2, 64) gives 6.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "log")]
		public static decimal? Log(decimal? b, decimal? x)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The result takes the sign of the dividend: Mod(-7, 3) gives -1 and Mod(7, -3) gives 1,
		/// matching the C# % operator. A zero divisor makes the server raise a division-by-zero
		/// error.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "mod")]
		public static short? Mod(short? arg1, short? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "mod")]
		public static int? Mod(int? arg1, int? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "mod")]
		public static long? Mod(long? arg1, long? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Same store name, bound through the double? parameter types.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "mod")]
		public static double? Mod(double? arg1, double? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "mod")]
		public static float? Mod(float? arg1, float? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "mod")]
		public static decimal? Mod(decimal? arg1, decimal? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Takes no arguments and returns the constant as double precision.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "pi")]
		public static double? Pi()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Power(2, 10) gives 1024. A negative base with a non-integer exponent, such as Power(-8,
		/// 0.5), is rejected by the server.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "power")]
		public static double? Power(double? a, double? b)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The decimal? overload keeps the exact numeric type for both base and exponent.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "power")]
		public static decimal? Power(decimal? a, decimal? b)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Converts degrees to radians: Radians(180) gives pi.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "radians")]
		public static double? Radians(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns a value from 0 inclusive to 1 exclusive, evaluated on the server each time the
		/// expression is computed, so in a projection it differs from row to row.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "random")]
		public static double? Random()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Rounds to the nearest integer; for double precision ties follow the server platform's
		/// rule, usually to even, so 2.5 may become 2.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "round")]
		public static double? Round(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The numeric overload rounds ties away from zero: 2.5 becomes 3 and -2.5 becomes -3.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "round")]
		public static decimal? Round(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Takes a double? but returns decimal?, so the caller receives the rounded value as an
		/// exact decimal.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "round")]
		public static decimal? Round(double? arg, int? s)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Rounds to s decimal places: Round(42.4382, 2) gives 42.44. A negative s rounds left of
		/// the point, so Round(1234.5, -2) gives 1200.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "round")]
		public static decimal? Round(decimal? arg, int? s)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Sets the seed used by later Random calls in the same session; the seed has to lie
		/// between -1 and 1.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "setseed")]
		public static int? Setseed(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Gives -1, 0 or 1 by the sign of the argument: -8.4 gives -1. The result keeps the
		/// argument's floating type.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "sign")]
		public static double? Sign(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "sign")]
		public static decimal? Sign(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// A negative argument is rejected by the server, whereas Math.Sqrt in .NET returns NaN.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "sqrt")]
		public static double? Sqrt(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "sqrt")]
		public static decimal? Sqrt(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Drops the fraction toward zero: 4.8 gives 4 and -4.8 gives -4.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "trunc")]
		public static double? Trunc(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "trunc")]
		public static decimal? Trunc(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Keeps s decimal places without rounding: Trunc(42.4382, 2) gives 42.43, where Round
		/// would give 42.44.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "trunc")]
		public static decimal? Trunc(double? arg, int? s)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "trunc")]
		public static decimal? Trunc(decimal? arg, int? s)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Splits the range b1 to b2 into cnt equal buckets numbered from 1 and returns the bucket
		/// holding op: with b1 0, b2 10 and cnt 5 each bucket is 2 wide, so 5.5 lands in bucket 3.
		/// A value below b1 gives 0, and one at or above b2 gives cnt + 1.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "width_bucket")]
		public static int? WidthBucket(double? op, double? b1, double? b2, int? cnt)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Same bucketing over exact decimal bounds.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "width_bucket")]
		public static int? WidthBucket(decimal? op, decimal? b1, decimal? b2, int? cnt)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Every trigonometric function here has six overloads, one per numeric CLR type, so any
		/// numeric column can be passed without a cast, and each overload returns double? in
		/// radians. Acos accepts only -1 to 1; the server rejects anything outside that range.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "acos")]
		public static double? Acos(short? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "acos")]
		public static double? Acos(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "acos")]
		public static double? Acos(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "acos")]
		public static double? Acos(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "acos")]
		public static double? Acos(float? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "acos")]
		public static double? Acos(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Input has to lie between -1 and 1; Asin(1) gives half of pi.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "asin")]
		public static double? Asin(short? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "asin")]
		public static double? Asin(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "asin")]
		public static double? Asin(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "asin")]
		public static double? Asin(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "asin")]
		public static double? Asin(float? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "asin")]
		public static double? Asin(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Accepts any finite value and returns an angle between minus and plus half of pi.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "atan")]
		public static double? Atan(short? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan")]
		public static double? Atan(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan")]
		public static double? Atan(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan")]
		public static double? Atan(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan")]
		public static double? Atan(float? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan")]
		public static double? Atan(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// arg1 is the y coordinate and arg2 the x coordinate, so Atan2(1, -1) gives three quarters
		/// of pi, a quadrant that Atan(-1) cannot tell apart.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "atan2")]
		public static double? Atan2(short? arg1, short? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan2")]
		public static double? Atan2(int? arg1, int? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan2")]
		public static double? Atan2(long? arg1, long? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan2")]
		public static double? Atan2(double? arg1, double? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan2")]
		public static double? Atan2(float? arg1, float? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "atan2")]
		public static double? Atan2(decimal? arg1, decimal? arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The argument is an angle in radians, not degrees: Cos of pi gives -1.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "cos")]
		public static double? Cos(short? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cos")]
		public static double? Cos(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cos")]
		public static double? Cos(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cos")]
		public static double? Cos(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cos")]
		public static double? Cos(float? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cos")]
		public static double? Cos(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Sin of half of pi gives 1; pass degrees through Radians first.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "sin")]
		public static double? Sin(short? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "sin")]
		public static double? Sin(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "sin")]
		public static double? Sin(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "sin")]
		public static double? Sin(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "sin")]
		public static double? Sin(float? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "sin")]
		public static double? Sin(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Tan of a quarter of pi gives 1, up to floating-point rounding.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "tan")]
		public static double? Tan(short? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "tan")]
		public static double? Tan(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "tan")]
		public static double? Tan(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "tan")]
		public static double? Tan(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "tan")]
		public static double? Tan(float? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "tan")]
		public static double? Tan(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Cotangent, the reciprocal of the tangent: Cot of a quarter of pi gives 1.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "cot")]
		public static double? Cot(short? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cot")]
		public static double? Cot(int? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cot")]
		public static double? Cot(long? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cot")]
		public static double? Cot(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cot")]
		public static double? Cot(float? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "cot")]
		public static double? Cot(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Bits are counted from the start of the array, with bit 0 the lowest bit of the first
		/// byte: for the single byte 0x05, offsets 0 and 2 give 1 and offset 1 gives 0. An offset
		/// past the end is rejected by the server.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "get_bit")]
		public static int? GetBit(byte[] arg, int? offset)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The offset is 0-based, unlike the 1-based text positions: for the bytes 0x10 0x20,
		/// offset 1 gives 32.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "get_byte")]
		public static int? GetByte(byte[] arg, int? offset)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// For byte[] this is the number of bytes, and it shares the octet_length store name with
		/// the string overload.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "octet_length")]
		public static int? OctetLength(byte[] arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns a new byte array with one bit changed, using GetBit's numbering: setting offset
		/// 1 of 0x05 to 1 gives 0x07. The column keeps its old value unless the result is written
		/// back.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "set_bit")]
		public static byte[] SetBit(byte[] arg, int? offset, int? new_val)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Replaces the byte at a 0-based offset with new_val in the returned array.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "set_byte")]
		public static byte[] SetByte(byte[] arg, int? offset, int? new_val)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Strips from both ends any byte that also occurs in arg2, the byte counterpart of the
		/// two-argument Btrim.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "btrim")]
		public static byte[] Btrim(byte[] arg1, byte[] arg2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// For byte[] the result is the number of bytes.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "length")]
		public static int? Length(byte[] arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Hashes the raw bytes directly, with no text encoding in between, and returns the same
		/// 32-character hex form as the string overload.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "md5")]
		public static string Md5(byte[] arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// With one timestamp, age measures from midnight of the current date. The interval result
		/// is typed string here, so any arithmetic on it has to parse the text on the client.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "age")]
		public static string Age(DateTime? ts1)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Subtracts ts2 from ts1 and states the gap in years, months and days rather than only
		/// days: a gap of 14 months and 5 days comes out as 1 year 2 mons 5 days.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "age")]
		public static string Age(DateTime? ts1, DateTime? ts2)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Reads the clock at each evaluation, so it can change within one statement, whereas Now,
		/// CurrentTimestamp and TransactionTimestamp stay fixed for the whole transaction.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "clock_timestamp")]
		public static DateTime? ClockTimestamp()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Gives the date only, in the session time zone, with the time part of the DateTime? at
		/// midnight.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "current_date")]
		public static DateTime? CurrentDate()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Time of day with time zone, delivered as TimeSpan? since the CLR side has no separate
		/// time type.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "current_time")]
		public static TimeSpan? CurrentTime()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Fixed at the start of the current transaction, like Now.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "current_timestamp")]
		public static DateTime? CurrentTimestamp()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// part names the field, such as 'year', 'hour' or 'dow'. The result is double? because
		/// fields such as 'second' or 'epoch' can carry fractions: 'second' of 12:30:15.5 gives
		/// 15.5.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "date_part")]
		public static double? DatePart(string part, DateTime? ts)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// intrv is an interval passed as text, and each field is read on its own: DatePart('hour',
		/// '3 days 4 hours') gives 4, not 76.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "date_part")]
		public static double? DatePart(string part, string intrv)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Zeroes every field finer than part: truncating 14:37:52 to 'hour' gives 14:00:00 on the
		/// same day.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "date_trunc")]
		public static DateTime? DateTrunc(string part, DateTime? ts)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Gives false only for the special values infinity and -infinity.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "isfinite")]
		public static bool? Isfinite(DateTime? ts)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Interval overload, with the interval passed as text.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "isfinite")]
		public static bool? Isfinite(string interv)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Folds each 30 days into a month: '35 days' becomes '1 mon 5 days'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "justify_days")]
		public static string JustifyDays(string interv)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Folds each 24 hours into a day: '27 hours' becomes '1 day 03:00:00'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "justify_hours")]
		public static string JustifyHours(string interv)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Applies both folds and also balances mixed signs: '1 day -1 hour' becomes '23:00:00'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "justify_interval")]
		public static string JustifyInterval(string interv)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Like CurrentTime but without a time zone.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "localtime")]
		public static TimeSpan? Localtime()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Like CurrentTimestamp but without a time zone.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "localtimestamp")]
		public static DateTime? Localtimestamp()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Two calls within one transaction return the same instant, however long the transaction
		/// runs.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "now")]
		public static DateTime? Now()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Fixed at the start of the current statement, so it differs between statements in one
		/// transaction.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "statement_timestamp")]
		public static DateTime? StatementTimestamp()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the clock reading as formatted text rather than a timestamp, and like
		/// ClockTimestamp it advances during a statement.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "timeofday")]
		public static string Timeofday()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "transaction_timestamp")]
		public static DateTime? TransactionTimestamp()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// format uses PostgreSQL template patterns, not .NET format strings: 'YYYY-MM-DD HH24:MI'
		/// gives a 24-hour clock, and 'MM' means month, not minute.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_char")]
		public static string ToChar(DateTime? arg, string format)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Same store name with the first argument typed string.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_char")]
		public static string ToChar(string arg, string format)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Numeric patterns apply: ToChar(42, '00000') gives ' 00042', the leading space reserved
		/// for the sign unless the FM prefix is used.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_char")]
		public static string ToChar(int? arg, string format)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Template digits round the value: ToChar(3.146, '9.99') gives ' 3.15'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_char")]
		public static string ToChar(double? arg, string format)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		[EdmFunction("Devart.Data.PostgreSql", "to_char")]
		public static string ToChar(decimal? arg, string format)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Parses text with the same template patterns as ToChar, so 'DD MM YYYY' reads the day
		/// first; the DateTime? result carries midnight.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_date")]
		public static DateTime? ToDate(string arg, string format)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// G and D in the pattern stand for the group and decimal separators: ToNumber('1,234.5',
		/// '9G999D9') gives 1234.5.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_number")]
		public static decimal? ToNumber(string arg, string format)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Parses date and time together using the template patterns of ToChar.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_timestamp")]
		public static DateTime? ToTimestamp(string arg, string format)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Treats arg as seconds since the Unix epoch: 0 gives the epoch start and 86400 one day
		/// later, and fractions carry sub-second time.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "to_timestamp")]
		public static DateTime? ToTimestamp(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Geometric values cross as text on the CLR side; Area of a box with corners (0,0) and
		/// (2,3) gives 6.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "area")]
		public static double? Area(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the center point of the shape as text, for example (1,1.5) for that box.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "center")]
		public static string Center(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Gives the diameter of a circle, twice its radius.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "diameter")]
		public static double? Diameter(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Vertical size of a box: 3 for the box above.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "height")]
		public static double? Height(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// True when a path is closed.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "isclosed")]
		public static bool? Isclosed(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// True when a path is open, the opposite of Isclosed.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "isopen")]
		public static bool? Isopen(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Counts vertices: a path or polygon with four points gives 4.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "npoints")]
		public static int? Npoints(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the path marked as closed, with the same points.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "pclose")]
		public static string Pclose(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the path marked as open, the counterpart of Pclose.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "popen")]
		public static string Popen(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Horizontal size of a box: 2 for the box above.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "width")]
		public static double? Width(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Converts one shape, such as a circle or polygon, to its bounding box.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "box")]
		public static string Box(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The two points are opposite corners of the box, in either order.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "box")]
		public static string Box(string x, string y)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Converts one shape to a circle.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "circle")]
		public static string Circle(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Builds a circle from a center point and a radius.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "circle")]
		public static string Circle(string arg, double? rad)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Converts a box to the line segment along its diagonal.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "lseg")]
		public static string Lseg(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The two points are the ends of the segment.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "lseg")]
		public static string Lseg(string x, string y)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Converts a polygon to a closed path through the same points.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "path")]
		public static string Path(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Builds a point from two doubles, returned as text such as (1,2).
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "point")]
		public static string Point(double? x, double? y)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns a point derived from one shape, such as its center.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "point")]
		public static string Point(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Converts a path, box or circle to a polygon.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "polygon")]
		public static string Polygon(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Network values also cross as text; abbrev prints the address in its shortest form,
		/// leaving out zero parts that the mask covers.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "abbrev")]
		public static string Abbrev(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the broadcast address of the network, with every host bit set to 1.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "broadcast")]
		public static string Broadcast(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Gives 4 for an IPv4 address and 6 for an IPv6 one.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "family")]
		public static int? Family(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the address without its mask length.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "host")]
		public static string Host(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the mask covering the host bits, the bitwise inverse of Netmask.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "hostmask")]
		public static string Hostmask(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the prefix length, for example 24 for a /24 value.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "masklen")]
		public static int? Masklen(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the mask covering the network bits, written as an address.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "netmask")]
		public static string Netmask(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the network part, with host bits cleared and the mask length kept.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "network")]
		public static string Network(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Keeps the address and replaces its mask length with len.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "set_masklen")]
		public static string SetMasklen(string arg, int? len)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Always writes out the mask length, whereas Host drops it.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "text")]
		public static string Text(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// For a MAC address trunc keeps the first three bytes and zeroes the last three; it shares
		/// the store name with the numeric Trunc overloads and is bound only because the argument
		/// is typed string.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "trunc")]
		public static string Trunc(string arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Name of the database the connection is using.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "current_database")]
		public static string CurrentDatabase()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Name of the first schema in the search path that exists.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "current_schema")]
		public static string CurrentSchema()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Role used for permission checks, which can differ from SessionUser after SET ROLE.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "current_user")]
		public static string CurrentUser()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Role that opened the session, unchanged by SET ROLE.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "session_user")]
		public static string SessionUser()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Same value as CurrentUser.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "user")]
		public static string User()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Client address of the connection, or NULL when the connection uses a Unix-domain socket.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "inet_client_addr")]
		public static string InetClientAddr()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Client port, NULL under the same condition as InetClientAddr.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "inet_client_port")]
		public static int? InetClientPort()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Server address the connection reached, NULL for a Unix-domain socket.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "inet_server_addr")]
		public static string InetServerAddr()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Server port, NULL under the same condition.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "inet_server_port")]
		public static int? InetServerPort()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Time the server process started, the same for every session.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "pg_postmaster_start_time")]
		public static DateTime? PgPostmasterStartTime()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Identifier of the session's temporary schema, or 0 when the session has none.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "pg_my_temp_schema")]
		public static int? PgMyTempSchema()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Returns the server's version description as a single text value.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "version")]
		public static string Version()
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Delays execution by arg seconds on the server while holding the connection; fractions
		/// are allowed, so 0.5 waits half a second.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "pg_sleep")]
		public static string PgSleep(double? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Same delay, with the seconds given as decimal?.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "pg_sleep")]
		public static string PgSleep(decimal? arg)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// Provided by the unaccent extension, so the query fails unless that extension is
		/// installed in the database; 'Hôtel' gives 'Hotel'.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "unaccent")]
		public static string Unaccent(string text)
		{
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}

		/// <summary>
		/// The dictionary name comes first, ahead of the text.
		/// </summary>
		[EdmFunction("Devart.Data.PostgreSql", "unaccent")]
		public static string Unaccent(string dictionary, string text)
		{
			// As in every member here, the exception surfaces only at run time, so a call placed
			// outside a translated query compiles without any warning.
			throw new NotSupportedException("This function can only be invoked from LINQ to Entities.");
		}
	}
}
