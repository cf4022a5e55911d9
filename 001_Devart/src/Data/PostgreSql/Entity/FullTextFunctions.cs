/*
 * Names of full-text search functions as static string fields for the PostgreSQL entity code.
 * Several equal PostgreSQL's built-in text search functions, such as to_tsvector, plainto_tsquery,
 * ts_rank, ts_headline and setweight.
 */
namespace Devart.Data.PostgreSql.Entity
{
  internal static class FullTextFunctions
  {
    internal static string MatchFunction = "match";
    internal static string AsTsVectorFunction = "as_tsvector";
    internal static string AsTsQueryFunction = "as_tsquery";
    internal static string ToTsVectorFunction = "to_tsvector";
    internal static string ToTsQueryFunction = "to_tsquery";
    internal static string PlainToTsQueryFunction = "plainto_tsquery";
    internal static string TsRankFunction = "ts_rank";
    internal static string TsRankCdFunction = "ts_rank_cd";
    internal static string TsHeadlineFunction = "ts_headline";
    internal static string SetWeightFunction = "setweight";
    internal static string TsLengthFunction = "ts_length";
    internal static string StripFunction = "strip";
    internal static string TsQueryAndFunction = "ts_query_and";
    internal static string TsQueryOrFunction = "ts_query_or";
    internal static string TsQueryNotFunction = "ts_query_not";
    internal static string NumNodeFunction = "numnode";
    internal static string QueryTreeFunction = "querytree";
    internal static string TsRewriteFunction = "ts_rewrite";
  }
}
