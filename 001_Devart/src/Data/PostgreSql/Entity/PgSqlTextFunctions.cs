/*
 * Exposes PostgreSQL full-text search to LINQ to Entities. Each static method carries an
 * EdmFunction attribute in the Devart.Data.PostgreSql namespace, so Entity Framework emits the
 * named store function when the call appears in a query, and any direct call throws
 * NotSupportedException. tsvector and tsquery values are passed as CLR strings: a query builds a
 * vector and a query with the To* or As* stubs, combines queries with QueryAnd, QueryOr and
 * QueryNot, tests them with Match, and scores or highlights rows with TsRank, TsRankCd or
 * TsHeadline. Numeric results are typed Nullable, so a projection can hold null.
 */
using System;
using System.Data.Objects.DataClasses;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// Provides some of PostgreSql functions related to data type <i>text</i>.
  /// </summary>
  /// <remarks>
  /// These functions can be invoked only from LINQ to Entities.
  /// </remarks>
  public class PgSqlTextFunctions
  {
    /// <summary>
    /// Returns bool, so it can sit directly in a Where clause, for example Where(d =&gt;
    /// PgSqlTextFunctions.Match(d.Body, PgSqlTextFunctions.ToTsQuery("cat &amp; dog"))).
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "match")]
    public static bool Match(string textOrVector, string textOrQuery)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "as_tsvector")]
    public static string AsTsVector(string text)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "as_tsquery")]
    public static string AsTsQuery(string text)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// The one-argument overload leaves parsing to the server's default text search configuration;
    /// the two-argument form puts config first, which is PostgreSQL's to_tsvector argument order.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "to_tsvector")]
    public static string ToTsVector(string text)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "to_tsvector")]
    public static string ToTsVector(string config, string text)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "to_tsquery")]
    public static string ToTsQuery(string text)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "to_tsquery")]
    public static string ToTsQuery(string config, string text)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Unlike to_tsquery, plainto_tsquery treats the text as plain words joined by AND and ignores
    /// operator characters, so "cat dog" becomes 'cat' &amp; 'dog'.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "plainto_tsquery")]
    public static string PlainToTsQuery(string text)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "plainto_tsquery")]
    public static string PlainToTsQuery(string config, string text)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// ts_rank comes in four shapes, with or without explicit weights and with or without
    /// normalization; normalization is a Nullable&lt;int&gt; bit mask passed straight to the
    /// server.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "ts_rank")]
    public static Nullable<float> TsRank(string vector, string query)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_rank")]
    public static Nullable<float> TsRank(string vector, string query, Nullable<int> normalization)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// The four weights come first, in the order D, C, B, A, which matches the order of
    /// PostgreSQL's weights array, and the vector and query follow them.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "ts_rank")]
    public static Nullable<float> TsRank(Nullable<float> weightD, Nullable<float> weightC, Nullable<float> weightB, Nullable<float> weightA, string vector, string query)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_rank")]
    public static Nullable<float> TsRank(Nullable<float> weightD, Nullable<float> weightC, Nullable<float> weightB, Nullable<float> weightA, string vector, string query, Nullable<int> normalization)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// The TsRankCd overloads use the same four parameter shapes as TsRank but map to ts_rank_cd.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "ts_rank_cd")]
    public static Nullable<float> TsRankCd(string vector, string query)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_rank_cd")]
    public static Nullable<float> TsRankCd(string vector, string query, Nullable<int> normalization)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_rank_cd")]
    public static Nullable<float> TsRankCd(Nullable<float> weightD, Nullable<float> weightC, Nullable<float> weightB, Nullable<float> weightA, string vector, string query)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_rank_cd")]
    public static Nullable<float> TsRankCd(Nullable<float> weightD, Nullable<float> weightC, Nullable<float> weightB, Nullable<float> weightA, string vector, string query, Nullable<int> normalization)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Returns the document with query matches marked. config is optional and comes first; in the
    /// longest overload, options comes last as a single string such as "MaxWords=10, MinWords=5".
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "ts_headline")]
    public static string TsHeadline(string document, string query)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_headline")]
    public static string TsHeadline(string config, string document, string query)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_headline")]
    public static string TsHeadline(string config, string document, string query, string options)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "setweight")]
    public static string SetWeight(string vector, string weight)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Maps to ts_length and returns Nullable&lt;int&gt;.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "ts_length")]
    public static Nullable<int> Length(string vector)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "strip")]
    public static string Strip(string vector)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// QueryAnd, QueryOr and QueryNot combine tsquery strings through ts_query_and, ts_query_or and
    /// ts_query_not, so a compound query can be built inside the query expression.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "ts_query_and")]
    public static string QueryAnd(string firstQuery, string secondQuery)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_query_or")]
    public static string QueryOr(string firstQuery, string secondQuery)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_query_not")]
    public static string QueryNot(string query)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "numnode")]
    public static Nullable<int> NumNode(string query)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "querytree")]
    public static string QueryTree(string query)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// The two-argument ts_rewrite takes its rewrite rules from the select string, while the
    /// three-argument form replaces target with substitute inside query.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "ts_rewrite")]
    public static string TsRewrite(string query, string select)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "ts_rewrite")]
    public static string TsRewrite(string query, string target, string substitute)
    {
      throw ThrowSpecialFunctionException();
    }

    /// <summary>
    /// Returns rather than throws, so each stub can write throw ThrowSpecialFunctionException() and
    /// still satisfy its non-void return type.
    /// </summary>
    private static NotSupportedException ThrowSpecialFunctionException()
    {
      return new NotSupportedException("This function can only be invoked from LINQ to Entities.");
    }
  }
}
