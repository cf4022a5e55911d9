/*
 * Declares static stubs that let LINQ to Entities queries call PostgreSQL json functions. Each
 * method carries an EdmFunction attribute naming the Devart.Data.PostgreSql namespace and a store
 * function, and when the call appears in a query expression Entity Framework emits that function
 * in the SQL instead of running the C# body. Called directly, every stub throws the
 * NotSupportedException built by ThrowSpecialFunctionException. Json values travel as CLR strings,
 * and fixed-arity overloads stand in for PostgreSQL's variadic functions.
 */
using System;
using System.Data.Objects.DataClasses;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// Provides PostgreSql data type <i>json</i> related methods.
  /// </summary>
  /// <remarks>
  /// These methods can be invoked only from LINQ to Entities.
  /// </remarks>
  public class PgSqlJsonFunctions
  {
    /// <summary>
    /// Maps to to_json; because the parameter is a string, only string-typed expressions can be
    /// passed in from a query.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "to_json")]
    public static string ToJson(string value)
    {
      // The body ends in a throw statement, which lets a non-void method compile without a return;
      // the throw only happens when the stub is invoked outside a query.
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_object")]
    public static string JsonObject(string keys, string values)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// All BuildArray overloads share the json_build_array name and cover one to five elements of
    /// string, long or double, with every argument in one call of the same CLR type; for example
    /// BuildArray(1L, 2L) binds the two-long overload, while a string mixed with a long matches
    /// none.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(string value)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(string value1, string value2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(string value1, string value2, string value3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(string value1, string value2, string value3, string value4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(string value1, string value2, string value3, string value4, string value5)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// int arguments convert implicitly to long, which C# prefers over double, so BuildArray(1, 2)
    /// binds the two-long overload.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(long value)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(long value1, long value2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(long value1, long value2, long value3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(long value1, long value2, long value3, long value4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(long value1, long value2, long value3, long value4, long value5)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(double value)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(double value1, double value2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(double value1, double value2, double value3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(double value1, double value2, double value3, double value4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_build_array")]
    public static string BuildArray(double value1, double value2, double value3, double value4, double value5)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Typed as a plain int, not Nullable&lt;int&gt;.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "json_array_length")]
    public static int ArrayLength(string json)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_typeof")]
    public static string TypeOf(string jsonb)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_strip_nulls")]
    public static string StripNulls(string json)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// The first argument is the json source, followed by one to five path elements, each a key or
    /// an array position given as text; for the json {"a":{"b":1}}, ExtractPath(doc, "a", "b")
    /// walks a then b and yields the json value 1.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement1, string pathElement2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement1, string pathElement2, string pathElement3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement1, string pathElement2, string pathElement3, string pathElement4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement1, string pathElement2, string pathElement3, string pathElement4, string pathElement5)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Same walk as ExtractPath, but json_extract_path_text returns the final value as text: for
    /// {"a":"x"} and the path "a" the result is x without quotes, not the json string "x".
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1, string pathElement2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1, string pathElement2, string pathElement3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1, string pathElement2, string pathElement3, string pathElement4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "json_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1, string pathElement2, string pathElement3, string pathElement4, string pathElement5)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// These four accessors map to names without the json_ prefix, and PgSqlJsonbFunctions maps its
    /// accessors to the same four names, so json and jsonb queries share one store function per
    /// accessor.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "JsonGetArrayElement")]
    public static string GetArrayElement(string json, int index)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "JsonGetArrayElementAsText")]
    public static string GetArrayElementAsText(string json, int index)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "JsonGetObjectField")]
    public static string GetObjectField(string json, string key)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "JsonGetObjectFieldAsText")]
    public static string GetObjectFieldAsText(string json, string key)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Shared by every stub in this class; it builds but does not throw the exception, leaving the
    /// throw to each caller.
    /// </summary>
    private static NotSupportedException ThrowSpecialFunctionException()
    {
      return new NotSupportedException("This function can only be invoked from LINQ to Entities.");
    }
  }
}
