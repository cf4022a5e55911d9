/*
 * Translates canonical function calls, operators and aggregate names from entity query trees into
 * PostgreSQL SQL text. A static constructor fills six shared static tables, mapping each name
 * either to a replacement SQL name or to a translator delegate. The Get* overrides hand those same
 * tables to the DbFunctionTranslator base class, which looks names up in them. Each translator
 * takes the generator context and the call's information, creates a fragment builder, appends
 * literal SQL and the rendered arguments in a fixed order, and returns the builder as the handler.
 * Separators and the plus, minus, equals and concatenation operators come from
 * ProviderRegistry.ConnectionProvider() instead of being written inline.
 */
namespace Devart.Data.PostgreSql.Entity
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    using Devart.Common.Entity;
    using Devart.Data.PostgreSql.Entity.Configuration;

    #endregion

	/// <summary>
	/// Instances keep only the owning generator passed to the base class. Every mapping table in
	/// this class is static and shared by all instances, so a name registered in the static
	/// constructor applies to every generator.
	/// </summary>
	internal class PostgreSqlFunctionMapping : DbFunctionTranslator
	{
		#region Constructor
		/// <summary>
		/// Only forwards the generator to the base class. The static constructor has already filled
		/// the tables before any instance can be created.
		/// </summary>
		internal PostgreSqlFunctionMapping(PgSqlSqlGenerator owner) : base(owner)
		{
		}

		/// <summary>
		/// C# runs the static field initializers below before this body, so the tables exist when
		/// Add is called even though they are declared later in the class. Dictionary.Add throws on
		/// a duplicate key, so registering the same name twice makes the type initializer fail and
		/// the class unusable. PassThroughNames is a List, which accepts duplicates without error.
		/// </summary>
		static PostgreSqlFunctionMapping()
		{
			// Aggregates in ConstantNames are renamed, not rewritten: BigCount becomes count, and
			// further down StDev, StDevP, Var and VarP become stddev_samp, stddev_pop, var_samp
			// and var_pop.
			ConstantNames.Add("BigCount", "count");

			SimpleFunctionNames.Add("ToLower", "lower");
			SimpleFunctionNames.Add("ToUpper", "upper");

			// Functions that need reordered arguments or extra SQL get a delegate. The seven
			// date-part names share CreateDatePartMethod, which chooses the EXTRACT field from the
			// function name it is called with.
			FunctionTranslators.Add("Right", CreateRightMethod);
			FunctionTranslators.Add("Left", CreateLeftMethod);
			FunctionTranslators.Add("IndexOf", CreateIndexOfMethod);
			FunctionTranslators.Add("CurrentDateTime", CreateCurrentDateTimeMethod);
			FunctionTranslators.Add("CurrentDateTimeOffset", CreateCurrentDateTimeOffsetMethod);
			FunctionTranslators.Add("CurrentUtcDateTime", CreateCurrentUtcDateTimeMethod);
			FunctionTranslators.Add("Year", CreateDatePartMethod);
			FunctionTranslators.Add("Month", CreateDatePartMethod);
			FunctionTranslators.Add("Day", CreateDatePartMethod);
			FunctionTranslators.Add("Hour", CreateDatePartMethod);
			FunctionTranslators.Add("Minute", CreateDatePartMethod);
			FunctionTranslators.Add("Second", CreateDatePartMethod);
			FunctionTranslators.Add("Millisecond", CreateDatePartMethod);
			FunctionTranslators.Add("BitwiseAnd", CreateBitwiseAndMethod);
			FunctionTranslators.Add("BitwiseOr", CreateBitwiseOrMethod);
			FunctionTranslators.Add("BitwiseXor", CreateBitwiseXorMethod);
			FunctionTranslators.Add("BitwiseNot", CreateBitwiseNotMethod);
			FunctionTranslators.Add("Concat", CreateConcatMethod);
			FunctionTranslators.Add("NewGuid", CreateNewGuidFunction);
			// GetTotalOffsetMinutes is only listed as a pass-through name and has no translator in
			// this class.
			PassThroughNames.Add("GetTotalOffsetMinutes");
			FunctionTranslators.Add("Contains", CreateContainsMethod);
			FunctionTranslators.Add("StartsWith", CreateStartsWithMethod);
			FunctionTranslators.Add("EndsWith", CreateEndsWithMethod);
			FunctionTranslators.Add("TruncateTime", CreateTruncateTimeMethod);
			FunctionTranslators.Add("Truncate", CreateTruncateMethod);
			FunctionTranslators.Add("CreateDateTime", CreateDateTimeMethod);
			FunctionTranslators.Add("CreateDateTimeOffset", CreateDateTimeOffsetMethod);
			FunctionTranslators.Add("CreateTime", CreateTimeMethod);
			FunctionTranslators.Add("DayOfYear", CreateDayOfYearMethod);
			FunctionTranslators.Add("AddYears", CreateAddYearsMethod);
			FunctionTranslators.Add("AddMonths", CreateAddMonthsMethod);
			FunctionTranslators.Add("AddDays", CreateAddDaysMethod);
			FunctionTranslators.Add("AddHours", CreateAddHoursMethod);
			FunctionTranslators.Add("AddMinutes", CreateAddMinutesMethod);
			FunctionTranslators.Add("AddSeconds", CreateAddSecondsMethod);
			FunctionTranslators.Add("AddMilliseconds", CreateAddMillisecondsMethod);
			FunctionTranslators.Add("AddMicroseconds", CreateAddMicrosecondsMethod);
			FunctionTranslators.Add("AddNanoseconds", CreateAddNanosecondsMethod);
			FunctionTranslators.Add("DiffYears", CreateDiffYearsMethod);
			FunctionTranslators.Add("DiffMonths", CreateDiffMonthsMethod);
			FunctionTranslators.Add("DiffDays", CreateDiffDaysMethod);
			// DiffHours through DiffNanoseconds are likewise listed only as pass-through names.
			// DiffYears, DiffMonths and DiffDays are the only Diff* names with translators here.
			PassThroughNames.Add("DiffHours");
			PassThroughNames.Add("DiffMinutes");
			PassThroughNames.Add("DiffSeconds");
			PassThroughNames.Add("DiffMilliseconds");
			PassThroughNames.Add("DiffMicroseconds");
			PassThroughNames.Add("DiffNanoseconds");

			OperatorTranslators.Add("like", CreateLikeOperator);
			OperatorTranslators.Add("ilike", CreateILikeOperator);

			//Text search
			OperatorTranslators.Add(FullTextFunctions.MatchFunction, CreateMatchMethod);
			// Full-text keys are taken from FullTextFunctions constants. Their translators emit
			// PostgreSQL tsvector and tsquery casts, operators and functions.
			OperatorTranslators.Add(FullTextFunctions.AsTsVectorFunction, CreateAsTSVectorMethod);
			OperatorTranslators.Add(FullTextFunctions.AsTsQueryFunction, CreateAsTSQueryMethod);
			OperatorTranslators.Add(FullTextFunctions.ToTsVectorFunction, CreateToTSVectorMethod);
			OperatorTranslators.Add(FullTextFunctions.ToTsQueryFunction, CreateToTSQueryMethod);
			OperatorTranslators.Add(FullTextFunctions.PlainToTsQueryFunction, CreateToPlainTSQueryMethod);
			OperatorTranslators.Add(FullTextFunctions.TsRankFunction, CreateTsRankMethod);
			OperatorTranslators.Add(FullTextFunctions.TsRankCdFunction, CreateTsRankCdMethod);
			OperatorTranslators.Add(FullTextFunctions.TsHeadlineFunction, CreateTsHeadlineMethod);
			OperatorTranslators.Add(FullTextFunctions.SetWeightFunction, CreateSetWeightMethod);
			OperatorTranslators.Add(FullTextFunctions.TsLengthFunction, CreateGetLengthMethod);
			OperatorTranslators.Add(FullTextFunctions.StripFunction, CreateGetStripMethod);
			OperatorTranslators.Add(FullTextFunctions.TsQueryAndFunction, CreateAndMethod);
			OperatorTranslators.Add(FullTextFunctions.TsQueryOrFunction, CreateOrMethod);
			OperatorTranslators.Add(FullTextFunctions.TsQueryNotFunction, CreateNotMethod);
			OperatorTranslators.Add(FullTextFunctions.NumNodeFunction, CreateGetNumnodeMethod);
			OperatorTranslators.Add(FullTextFunctions.QueryTreeFunction, CreateGetQueryTreeMethod);
			OperatorTranslators.Add(FullTextFunctions.TsRewriteFunction, CreateRewriteTsQueryMethod);

			ConstantNames.Add("StDev", "stddev_samp");
			ConstantNames.Add("StDevP", "stddev_pop");
			ConstantNames.Add("Var", "var_samp");
			ConstantNames.Add("VarP", "var_pop");

			//Json
			OperatorTranslators.Add("JsonGetArrayElement", CreateArrayElementMethod);
			// The array and object variants produce the same SQL shape. Choosing -> or ->> decides
			// whether PostgreSQL returns json or text.
			OperatorTranslators.Add("JsonGetArrayElementAsText", CreateArrayElementTextMethod);
			OperatorTranslators.Add("JsonGetObjectField", CreateObjectElementMethod);
			OperatorTranslators.Add("JsonGetObjectFieldAsText", CreateObjectElementTextMethod);
		}
		#endregion Constructor

		#region Supported Methods

		#region Lists of supported methods
		/// <summary>
		/// Each getter returns the shared static instance itself, not a copy. Anything the caller
		/// adds or removes through it changes the mapping for every instance of this class.
		/// </summary>
		protected override Dictionary<string, string> GetSimpleFunctionNames()
		{
			return SimpleFunctionNames;
		}

		protected override Dictionary<string, FunctionTranslatorDelegate> GetFunctionTranslators()
		{
			return FunctionTranslators;
		}

		protected override Dictionary<string, FunctionTranslatorDelegate> GetOperatorTranslators()
		{
			return OperatorTranslators;
		}

		protected override Dictionary<string, string> GetConstantNames()
		{
			return ConstantNames;
		}

		protected override List<string> GetPassThroughNames()
		{
			return PassThroughNames;
		}

		protected override List<string> GetIgnoredNames()
		{
			// Nothing in this class adds to IgnoredNames, so this returns an empty list.
			return IgnoredNames;
		}
		#endregion Lists of supported methods

		#region Lists of supported methods instances
		/// <summary>
		/// The only entries are ToLower and ToUpper, mapped to lower and upper. The base class uses
		/// the mapped name in place of the canonical one.
		/// </summary>
		private static readonly Dictionary<string, string> SimpleFunctionNames = new Dictionary<string, string>();

		/// <summary>
		/// Keyed by canonical function name. Each delegate builds the whole SQL fragment for one
		/// call from the visitor and the call's information.
		/// </summary>
		private static readonly Dictionary<string, FunctionTranslatorDelegate> FunctionTranslators =
			new Dictionary<string, FunctionTranslatorDelegate>();

		/// <summary>
		/// Same delegate signature as FunctionTranslators, but filled with the like/ilike,
		/// full-text and JSON entries. The base class reads it through GetOperatorTranslators.
		/// </summary>
		private static readonly Dictionary<string, FunctionTranslatorDelegate> OperatorTranslators =
			new Dictionary<string, FunctionTranslatorDelegate>();

		private static readonly Dictionary<string, string> ConstantNames = new Dictionary<string, string>();

		private static readonly List<string> PassThroughNames = new List<string>();

		private static readonly List<string> IgnoredNames = new List<string>();
		#endregion Lists of supported methods instances

		#endregion Supported Methods

		#region Default method translators

		/// <summary>
		/// Emits substring(s, length(s) - n + 1, n), which takes the last n characters. For s =
		/// 'abcdef' and n = 2 the start is 6 - 2 + 1 = 5, giving 'ef'. The count argument is
		/// rendered twice and the string argument twice, so any subexpression in them appears twice
		/// in the SQL.
		/// </summary>
		private static IExpressionVisitorHandler CreateRightMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("substring(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			result.AppendFragment("length(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(")");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().SubtractOperator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("1");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");
			return result;
		}

		/// <summary>
		/// Emits substring(s, 1, n). For 'abcdef' and n = 2 the result is 'ab'. Only the first two
		/// arguments are read.
		/// </summary>
		private static IExpressionVisitorHandler CreateLeftMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("substring(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			result.AppendFragment("1");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");
			return result;
		}

		/// <summary>
		/// Emits position(a in b): the first argument is the text searched for and the second is
		/// the text searched in, following PostgreSQL's position syntax. The result is 1-based and
		/// 0 when not found, so position('c' in 'abc') is 3.
		/// </summary>
		private static IExpressionVisitorHandler CreateIndexOfMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("position(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" in ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");

			// A third argument is rejected only after the fragment has been built. That fragment
			// is then discarded along with the exception.
			if (e.Arguments().Count > 2)
				throw new NotSupportedException();

			return result;
		}

		/// <summary>
		/// CURRENT_TIMESTAMP in PostgreSQL is the start time of the current transaction, so
		/// repeated calls within one transaction return the same value.
		/// </summary>
		private static IExpressionVisitorHandler CreateCurrentDateTimeMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CURRENT_TIMESTAMP");
			return result;
		}

		private static IExpressionVisitorHandler CreateCurrentDateTimeOffsetMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			//in PostgreSQL CURRENT_TIMESTAMP is resolved with session TimeZone
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CURRENT_TIMESTAMP");
			return result;
		}

		/// <summary>
		/// Applying AT TIME ZONE 'UTC' to a timestamp with time zone yields a timestamp without
		/// time zone that shows the UTC wall-clock time.
		/// </summary>
		private static IExpressionVisitorHandler CreateCurrentUtcDateTimeMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CURRENT_TIMESTAMP AT TIME ZONE 'UTC'");
			return result;
		}

		/// <summary>
		/// Builds EXTRACT(field FROM (x)), taking the field from the upper-cased function name, so
		/// Year, YEAR and year all become YEAR. A name outside the switch throws
		/// InvalidOperationException. Any argument count other than one throws ArgumentException.
		/// </summary>
		private static IExpressionVisitorHandler CreateDatePartMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			// For Millisecond the prefix opens two extra parentheses, which the ' AS NUMERIC) %
			// 1000)' suffix closes. For example, 12.345 seconds extracts as 12345 milliseconds,
			// and the modulo leaves 345.
			result.AppendFragment(e.FunctionName().ToUpperInvariant() == "MILLISECOND" ? "(CAST(EXTRACT(" : "EXTRACT(");
			string functionName = e.FunctionName().ToUpperInvariant();
			switch (functionName)
			{
				case "YEAR":
				case "MONTH":
				case "DAY":
				case "HOUR":
				case "MINUTE":
				case "SECOND":
					result.AppendFragment(functionName);
					break;
				case "MILLISECOND":
					result.AppendFragment("MILLISECONDS");
					break;
				default:
					throw new InvalidOperationException(string.Format("Unknown modifier '{0}' for EXTRACT function", functionName));
			}
			result.AppendFragment(" FROM (");
			// The argument count is checked only after the prefix has been appended. If it throws,
			// the partly built fragment is abandoned.
			if (e.Arguments().Count == 1)
			{
				DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			}
			else
			{
				throw new ArgumentException(functionName + " function should have exactly one argument");
			}
			result.AppendFragment("))");
			// MILLISECONDS includes the whole seconds, so only the part below one second is kept.
			if (functionName == "MILLISECOND")
				result.AppendFragment(" AS NUMERIC) % 1000)");
			return result;
		}

		/// <summary>
		/// The outer parentheses keep the operator bound to its two operands when the fragment sits
		/// inside a larger expression, as in (a &amp; b) + 1.
		/// </summary>
		private static IExpressionVisitorHandler CreateBitwiseAndMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" & ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");
			return result;
		}

		private static IExpressionVisitorHandler CreateBitwiseOrMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" | ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");
			return result;
		}

		/// <summary>
		/// PostgreSQL writes integer XOR as #. In PostgreSQL, ^ means exponentiation, not XOR.
		/// </summary>
		private static IExpressionVisitorHandler CreateBitwiseXorMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" # ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");
			return result;
		}

		/// <summary>
		/// Unary ~ is PostgreSQL's bitwise NOT. Only the first argument is read.
		/// </summary>
		private static IExpressionVisitorHandler CreateBitwiseNotMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("( ~ ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(")");
			return result;
		}

		/// <summary>
		/// Joins exactly the first two arguments with the provider's concatenation operator and
		/// adds no parentheses. Any further arguments are not read.
		/// </summary>
		private static IExpressionVisitorHandler CreateConcatMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			return result;
		}

		/// <summary>
		/// The context is cast to PgSqlSqlGenerator to reach the server manifest, so passing any
		/// other SqlContext throws InvalidCastException.
		/// </summary>
		private static IExpressionVisitorHandler CreateNewGuidFunction(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			PgSqlSqlGenerator pgSqlVisitor = (PgSqlSqlGenerator)visitor;
			PostgreSqlServerManifest serverManifest = pgSqlVisitor.GetVersionTarget();
			result.AppendFragment(BuildNewGuidSql(serverManifest));
			return result;
		}

		/// <summary>
		/// Chooses the UUID expression from the global provider config's NewGuidGenerationMethod.
		/// Because the method is public and static, code outside this class can get the same text
		/// from a manifest alone. The UUID_GENERATE_* choices emit calls that must exist as
		/// functions on the server. An enum value not listed in the switch throws
		/// InvalidOperationException.
		/// </summary>
		public static string BuildNewGuidSql(PostgreSqlServerManifest serverManifest)
		{
			switch (PgSqlEntityProviderConfig.Instance.QueryOptions.NewGuidGenerationMethod)
			{
				case NewGuidGenerationMethod.Default:
					{
						// Manifests that report SupportsVersion13 get GEN_RANDOM_UUID(). Older
						// servers get an MD5 hash of the database name, user, timestamp and
						// RANDOM() cast to UUID. That cast works because MD5 returns 32 hex
						// digits, a form UUID input accepts. CURRENT_TIMESTAMP is fixed within a
						// transaction, so RANDOM() is the part that varies between rows.
						if (serverManifest.SupportsVersion13)
							return "GEN_RANDOM_UUID()";
						else
						{
							var strBuilder = new StringBuilder(64);
							strBuilder.Append("CAST(MD5(CURRENT_DATABASE()");
							strBuilder.Append(ProviderRegistry.ConnectionProvider().ConcatOperator());
							strBuilder.Append("USER");
							strBuilder.Append(ProviderRegistry.ConnectionProvider().ConcatOperator());
							strBuilder.Append("CURRENT_TIMESTAMP");
							strBuilder.Append(ProviderRegistry.ConnectionProvider().ConcatOperator());
							strBuilder.Append("RANDOM()) AS UUID)");
							return strBuilder.ToString();
						}
					}
				case NewGuidGenerationMethod.UuidGenerateV1:
					return "UUID_GENERATE_V1()";
				case NewGuidGenerationMethod.UuidGenerateV1mc:
					return "UUID_GENERATE_V1MC()";
				case NewGuidGenerationMethod.UuidGenerateV4:
					return "UUID_GENERATE_V4()";
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Wraps the test in CASE WHEN ... THEN 1 ELSE 0 END, so the result is the integer 1 or 0,
		/// not a boolean. Contains and EndsWith use the same wrapper around their own tests.
		/// </summary>
		private static IExpressionVisitorHandler CreateStartsWithMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CASE WHEN ");

			CreateIsPos(result, visitor, e);

			result.AppendFragment(" THEN 1 ELSE 0 END");
			return result;
		}

		/// <summary>
		/// STRPOS(a, b) = 1 holds exactly when the first occurrence of b starts at position 1,
		/// which means b is a prefix of a. For example, STRPOS('abc', 'ab') is 1, while
		/// STRPOS('xab', 'ab') is 2.
		/// </summary>
		private static void CreateIsPos(SqlFragmentBuilder result, SqlContext visitor, FunctionExpressionInfo e)
		{
			result.AppendFragment("STRPOS(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");

			result.AppendFragment(ProviderRegistry.ConnectionProvider().EqualOperator());
			result.AppendFragment("1");
		}

		private static IExpressionVisitorHandler CreateContainsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CASE WHEN ");

			CreateIsContained(result, visitor, e);

			result.AppendFragment(" THEN 1 ELSE 0 END");
			return result;
		}

		/// <summary>
		/// STRPOS returns 0 when b does not occur in a, so &gt; 0 means b occurs anywhere in a. For
		/// example, STRPOS('abc', 'bc') is 2, which passes.
		/// </summary>
		private static void CreateIsContained(SqlFragmentBuilder result, SqlContext visitor, FunctionExpressionInfo e)
		{
			result.AppendFragment("STRPOS(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");

			result.AppendFragment(ProviderRegistry.ConnectionProvider().GreaterThanOperator());
			result.AppendFragment("0");
		}

		/// <summary>
		/// Delegates the test to CreateIsValid and wraps it in the same 1-or-0 CASE as StartsWith.
		/// </summary>
		private static IExpressionVisitorHandler CreateEndsWithMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CASE WHEN ");

			CreateIsValid(result, visitor, e);

			result.AppendFragment(" THEN 1 ELSE 0 END");
			return result;
		}

		/// <summary>
		/// Builds the EndsWith test: STRPOS(a, b) &gt; 0 AND SUBSTRING(a, LENGTH(a) - LENGTH(b) + 1)
		/// = b. For "abcdef" ending with "ef", the tail from position 6 - 2 + 1 = 5 is "ef". For
		/// "abab" ending with "ab", the tail from position 3 is "ab", so it evaluates to 1.
		/// </summary>
		private static void CreateIsValid(SqlFragmentBuilder result, SqlContext visitor, FunctionExpressionInfo e)
		{
			result.AppendFragment("STRPOS(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");

			result.AppendFragment(ProviderRegistry.ConnectionProvider().GreaterThanOperator());
			// The STRPOS > 0 check is joined with AND to the tail comparison, so both must hold
			// for the CASE to yield 1.
			result.AppendFragment("0 AND SUBSTRING(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			// The first argument is rendered three times and the second three times in this test,
			// so any subexpression passed in is repeated in the SQL.
			result.AppendFragment("LENGTH(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(")");

			result.AppendFragment(ProviderRegistry.ConnectionProvider().SubtractOperator());
			result.AppendFragment("LENGTH(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(")");

			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("1");
			result.AppendFragment(")");

			result.AppendFragment(ProviderRegistry.ConnectionProvider().EqualOperator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
		}

		/// <summary>
		/// Emits TRUNC(x), or TRUNC(x, d) when a second argument is present; arguments beyond the
		/// second are not read. For example, TRUNC(2.789, 1) gives 2.7 and TRUNC(2.789) gives 2.
		/// </summary>
		private static IExpressionVisitorHandler CreateTruncateMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("TRUNC(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			if (e.Arguments().Count > 1)
			{
				result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
				DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			}
			result.AppendFragment(")");
			return result;
		}

		/// <summary>
		/// DATE_TRUNC('day', x) keeps the year, month and day and sets the hours, minutes and
		/// seconds to zero.
		/// </summary>
		private static IExpressionVisitorHandler CreateTruncateTimeMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("DATE_TRUNC('day'");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(")");
			return result;
		}

		/// <summary>
		/// Builds text of the form year-month-day hour:minute:second from the first six arguments
		/// and casts it to TIMESTAMP. The two flags passed to AppendDateTimePart are true for the
		/// first part and for the last part respectively, and false for every other part.
		/// </summary>
		private static IExpressionVisitorHandler CreateDateTimeMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CAST(");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[0], result, visitor, e, true, false);
			result.AppendFragment("-");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[1], result, visitor, e, false, false);
			result.AppendFragment("-");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[2], result, visitor, e, false, false);
			result.AppendFragment(" ");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[3], result, visitor, e, false, false);
			result.AppendFragment(":");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[4], result, visitor, e, false, false);
			result.AppendFragment(":");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[5], result, visitor, e, false, true);
			result.AppendFragment(" AS TIMESTAMP)");
			return result;
		}

		/// <summary>
		/// Works like CreateDateTime, except the seconds part passes false for the last flag. The
		/// offset text that follows ends with the closing single quote, so the offset becomes part
		/// of the same literal before the cast to TIMESTAMP WITH TIME ZONE.
		/// </summary>
		private static IExpressionVisitorHandler CreateDateTimeOffsetMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CAST(");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[0], result, visitor, e, true, false);
			result.AppendFragment("-");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[1], result, visitor, e, false, false);
			result.AppendFragment("-");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[2], result, visitor, e, false, false);
			result.AppendFragment(" ");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[3], result, visitor, e, false, false);
			result.AppendFragment(":");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[4], result, visitor, e, false, false);
			result.AppendFragment(":");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[5], result, visitor, e, false, false);
			result.AppendFragment(" ");
			DbExpression timeZoneMinutesOffset = e.Arguments()[6];
			object constantValue;
			// A constant int offset is formatted during translation as a sign, whole hours and
			// remaining minutes. For example, -330 gives -5:30, 90 gives +1:30, and 0 gives +0:0.
			// The minutes are written without zero padding.
			if (ExpressionExtensions.TryGetConstantValue(timeZoneMinutesOffset, out constantValue)
				&& constantValue != null
				&& constantValue is int)
			{
				var minutesOffset = (int)constantValue;
				if (minutesOffset < 0)
					result.AppendFragment("-");
				else
					result.AppendFragment("+");
				var absMinutesOffset = Math.Abs(minutesOffset);
				var hOffset = absMinutesOffset / 60;
				var mOffset = absMinutesOffset % 60;
				result.AppendFragment(hOffset.ToString(CultureInfo.InvariantCulture));
				result.AppendFragment(":");
				result.AppendFragment(mOffset.ToString(CultureInfo.InvariantCulture));
				result.AppendFragment("'");
			}
			else
			{
				// A non-constant offset is built in SQL instead. The literal is closed here, and
				// the sign, ABS(offset) / 60 and ABS(offset) % 60 are concatenated onto it at run
				// time. The offset expression appears three times in the output, and an offset of
				// 0 gets '+', matching the constant branch.
				result.AppendFragment("' || (CASE WHEN (");
				DbFunctionTranslator.AppendExpression(timeZoneMinutesOffset, visitor, result);
				result.AppendFragment(") >= 0 THEN '+' ELSE '-' END) || (ABS(");
				DbFunctionTranslator.AppendExpression(timeZoneMinutesOffset, visitor, result);
				result.AppendFragment(") / 60) || ':' || (ABS(");
				DbFunctionTranslator.AppendExpression(timeZoneMinutesOffset, visitor, result);
				result.AppendFragment(") % 60)");
			}
			result.AppendFragment(" AS TIMESTAMP WITH TIME ZONE)");
			return result;
		}

		/// <summary>
		/// Builds hour:minute:second from the first three arguments and casts the text to TIME. The
		/// first and last flags mark the hour and seconds parts, as in CreateDateTime.
		/// </summary>
		private static IExpressionVisitorHandler CreateTimeMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CAST(");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[0], result, visitor, e, true, false);
			result.AppendFragment(":");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[1], result, visitor, e, false, false);
			result.AppendFragment(":");
			DbFunctionTranslator.AppendDateTimePart(e.Arguments()[2], result, visitor, e, false, true);
			result.AppendFragment(" AS TIME)");
			return result;
		}

		/// <summary>
		/// Subtracts the start of x's year from x, takes the day field of the resulting interval,
		/// and adds 1 so that the first day of the year counts as day 1. For example, a value 31
		/// days after the start of its year gives 31 + 1 = 32. x is rendered twice.
		/// </summary>
		private static IExpressionVisitorHandler CreateDayOfYearMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("EXTRACT(DAY FROM (");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().SubtractOperator());
			result.AppendFragment("DATE_TRUNC('YEAR'");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(")))");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("1");
			return result;
		}

		/// <summary>
		/// Builds (x + (n || ' YEAR')::INTERVAL), putting the count into interval text, so n = 3
		/// yields '3 YEAR'. The inner parentheses are needed because :: binds tighter than
		/// concatenation; without them only ' YEAR' would be cast. The Month, Day, Hour, Minute and
		/// Second translators below change only the unit word.
		/// </summary>
		private static IExpressionVisitorHandler CreateAddYearsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' YEAR')::INTERVAL)");
			return result;
		}

		private static IExpressionVisitorHandler CreateAddMonthsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' MONTH')::INTERVAL)");
			return result;
		}

		private static IExpressionVisitorHandler CreateAddDaysMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' DAYS')::INTERVAL)");
			return result;
		}

		private static IExpressionVisitorHandler CreateAddHoursMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' HOURS')::INTERVAL)");
			return result;
		}

		private static IExpressionVisitorHandler CreateAddMinutesMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' MINUTES')::INTERVAL)");
			return result;
		}

		private static IExpressionVisitorHandler CreateAddSecondsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' SECONDS')::INTERVAL)");
			return result;
		}

		/// <summary>
		/// Milliseconds are added as n seconds of interval divided by 1000. For example, n = 1500
		/// gives 1500 seconds / 1000 = 1.5 seconds. The division binds before the addition to x.
		/// </summary>
		private static IExpressionVisitorHandler CreateAddMillisecondsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' SECONDS')::INTERVAL");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().DivideOperator());
			result.AppendFragment("1000)");
			return result;
		}

		/// <summary>
		/// Uses the same scheme with a divisor of 1000000, so n = 2500000 becomes 2.5 seconds.
		/// </summary>
		private static IExpressionVisitorHandler CreateAddMicrosecondsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' SECONDS')::INTERVAL");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().DivideOperator());
			result.AppendFragment("1000000)");
			return result;
		}

		/// <summary>
		/// Divides by 1000000000. PostgreSQL intervals keep microsecond resolution, so the part of
		/// a nanosecond count below a microsecond is not kept.
		/// </summary>
		private static IExpressionVisitorHandler CreateAddNanosecondsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
			result.AppendFragment("' SECONDS')::INTERVAL");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().DivideOperator());
			result.AppendFragment("1000000000)");
			return result;
		}

		/// <summary>
		/// AGE(second, first) gives the interval from the first argument to the second, so a later
		/// second argument produces a positive count. EXTRACT(YEAR ...) keeps only whole years, so
		/// an age of 2 years 11 months yields 2.
		/// </summary>
		private static IExpressionVisitorHandler CreateDiffYearsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("EXTRACT(YEAR FROM AGE(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment("))");
			return result;
		}

		/// <summary>
		/// Casts both values to DATE before subtracting, which drops the time of day. DATE minus
		/// DATE is the integer count of calendar days, so 23:00 on one day to 01:00 on the next
		/// gives 1. DiffDays is the only caller.
		/// </summary>
		private static IExpressionVisitorHandler CreateDateDiff(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			result.AppendFragment("CAST(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(" AS DATE)");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().SubtractOperator());
			result.AppendFragment("CAST(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" AS DATE)");
			return result;
		}

		/// <summary>
		/// Combines the year and month fields of the same AGE interval as years * 12 + months. For
		/// example, an age of 1 year 3 months gives 12 + 3 = 15, and any leftover days are ignored.
		/// Each argument is rendered twice.
		/// </summary>
		private static IExpressionVisitorHandler CreateDiffMonthsMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);

			result.AppendFragment("EXTRACT(YEAR FROM AGE(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment("))");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().MultiplyOperator());
			result.AppendFragment("12");
			result.AppendFragment(ProviderRegistry.ConnectionProvider().AddOperator());
			result.AppendFragment("EXTRACT(MONTH FROM AGE(");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment("))");

			return result;
		}

		private static IExpressionVisitorHandler CreateDiffDaysMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return CreateDateDiff(visitor, e);
		}

		#endregion Default method translators

		#region Custom method translators

		/// <summary>
		/// Renders json -&gt; key and produces the same SQL as CreateObjectElementMethod.
		/// PostgreSQL's -&gt; reads an array element for an integer right operand and an object
		/// field for a text one, so the second argument's type decides the behaviour.
		/// </summary>
		private static IExpressionVisitorHandler CreateArrayElementMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" -> ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			return result;
		}

		/// <summary>
		/// -&gt;&gt; returns the element as text instead of json; otherwise this matches
		/// CreateArrayElementMethod.
		/// </summary>
		private static IExpressionVisitorHandler CreateArrayElementTextMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" ->> ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			return result;
		}

		private static IExpressionVisitorHandler CreateObjectElementMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" -> ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			return result;
		}

		private static IExpressionVisitorHandler CreateObjectElementTextMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" ->> ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			return result;
		}

		/// <summary>
		/// Renders vector @@ query, PostgreSQL's boolean full-text match operator. No parentheses
		/// are added around either operand.
		/// </summary>
		private static IExpressionVisitorHandler CreateMatchMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" @@ ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			return result;
		}

		/// <summary>
		/// A bare ::tsvector is appended after the operand, and :: binds tightly. A compound
		/// operand is therefore cast as a whole only if its rendered SQL carries its own
		/// parentheses.
		/// </summary>
		private static IExpressionVisitorHandler CreateAsTSVectorMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment("::tsvector");
			return result;
		}

		private static IExpressionVisitorHandler CreateAsTSQueryMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment("::tsquery");
			return result;
		}

		/// <summary>
		/// CreateFunctionCall emits to_tsvector with the call's arguments. The integer array lists
		/// the argument counts, in the same form CheckArgumentCount takes further down; here that
		/// is one or two. to_tsquery and plainto_tsquery below follow the same pattern.
		/// </summary>
		private static IExpressionVisitorHandler CreateToTSVectorMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"to_tsvector",
				new[] { 1, 2 });
		}

		private static IExpressionVisitorHandler CreateToTSQueryMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"to_tsquery",
				new[] { 1, 2 });
		}

		private static IExpressionVisitorHandler CreateToPlainTSQueryMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"plainto_tsquery",
				new[] { 1, 2 });
		}

		private static IExpressionVisitorHandler CreateTsRankMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return CreateTextSearchRankMethod(visitor, e, "ts_rank");
		}

		private static IExpressionVisitorHandler CreateTsRankCdMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return CreateTextSearchRankMethod(visitor, e, "ts_rank_cd");
		}

		/// <summary>
		/// With two or three arguments the rank function is called directly with them. Otherwise
		/// six or seven arguments are required: the first four must be constants and are written
		/// inside one '{...}' array literal as the weights, and the rest follow as ordinary
		/// arguments. For six arguments the output is ts_rank('{w0, w1, w2, w3}', a4, a5).
		/// </summary>
		private static IExpressionVisitorHandler CreateTextSearchRankMethod(SqlContext visitor, FunctionExpressionInfo e, string methodName)
		{
			if (e.Arguments().Count == 2 || e.Arguments().Count == 3)
				return DbFunctionTranslator.CreateSimpleFunctionCall(
					visitor,
					e,
					methodName);

			DbFunctionTranslator.CheckArgumentCount(e, new[] { 6, 7 });

			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(visitor);

			result.AppendFragment(methodName);
			result.AppendFragment("(");
			result.AppendFragment("'{");
			for (var i = 0; i <= 3; i ++)
			{
				var arg = e.Arguments()[i];
				// A non-constant weight cannot be placed inside the quoted array literal, so it
				// throws InvalidOperationException. Some weights may already have been appended
				// when this happens.
				if (!arg.IsKind(DbExpressionKind.Constant))
					throw new InvalidOperationException("Constant literal argument waiting.");
				if (i > 0)
				{
					result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
				}
				DbFunctionTranslator.AppendExpression(arg, visitor, result);
			}
			result.AppendFragment("}'");

			for (var i = 4; i < e.Arguments().Count; i++)
			{
				var arg = e.Arguments()[i];
				result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
				DbFunctionTranslator.AppendExpression(arg, visitor, result);
			}

			result.AppendFragment(")");
			return result;
		}

		/// <summary>
		/// ts_headline accepts two, three or four arguments, passed to the SQL function in the
		/// order given.
		/// </summary>
		private static IExpressionVisitorHandler CreateTsHeadlineMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"ts_headline",
				new[] { 2, 3, 4 });
		}

		/// <summary>
		/// setweight takes exactly two arguments. length, strip, numnode and querytree below each
		/// take one, and ts_rewrite takes two or three.
		/// </summary>
		private static IExpressionVisitorHandler CreateSetWeightMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"setweight",
				new[] { 2 });
		}

		private static IExpressionVisitorHandler CreateGetLengthMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"length",
				new[] { 1 });
		}

		private static IExpressionVisitorHandler CreateGetStripMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"strip",
				new[] { 1 });
		}

		/// <summary>
		/// The tsquery &amp;&amp; operator combines two queries so that both must match. No
		/// parentheses are added, so each operand renders as it stands.
		/// </summary>
		private static IExpressionVisitorHandler CreateAndMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(
				visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" && ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			return result;
		}

		/// <summary>
		/// Here || is PostgreSQL's tsquery OR operator, not text concatenation. PostgreSQL chooses
		/// it by operand type, so both operands must be tsquery.
		/// </summary>
		private static IExpressionVisitorHandler CreateOrMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(
				visitor);
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			result.AppendFragment(" || ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[1], visitor, result);
			return result;
		}

		/// <summary>
		/// !! negates a single tsquery. Only the first argument is read.
		/// </summary>
		private static IExpressionVisitorHandler CreateNotMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			SqlFragmentBuilder result = DbFunctionTranslator.CreateBuilder(
				visitor);
			result.AppendFragment("!! ");
			DbFunctionTranslator.AppendExpression(e.Arguments()[0], visitor, result);
			return result;
		}

		private static IExpressionVisitorHandler CreateGetNumnodeMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"numnode",
				new[] { 1 });
		}

		private static IExpressionVisitorHandler CreateGetQueryTreeMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"querytree",
				new[] { 1 });
		}

		private static IExpressionVisitorHandler CreateRewriteTsQueryMethod(SqlContext visitor, FunctionExpressionInfo e)
		{
			return DbFunctionTranslator.CreateFunctionCall(
				visitor,
				e,
				"ts_rewrite",
				new[] { 2, 3 });
		}
		#endregion Custom method translators
	}
}
