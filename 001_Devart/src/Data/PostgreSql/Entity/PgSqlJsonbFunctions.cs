/*
 * Mirrors PgSqlJsonFunctions for the jsonb type. Every static method is an EdmFunction stub in the
 * Devart.Data.PostgreSql namespace that Entity Framework replaces with the named jsonb_* store
 * function when the call sits inside a LINQ to Entities query, while a direct call throws
 * NotSupportedException. Besides the operations shared with the json class, it adds Pretty. The
 * four element and field accessors reuse the function names used by the json class, so the jsonb_*
 * mappings are the only difference between the two classes for those operations.
 */
using System;
using System.Data.Objects.DataClasses;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// Provides PostgreSql data type <i>jsonb</i> related methods.
  /// </summary>
  /// <remarks>
  /// These methods can be invoked only from LINQ to Entities.
  /// </remarks>
  public class PgSqlJsonbFunctions
  {
    /// <summary>
    /// to_jsonb converts the argument server-side, but the result still reaches the query as a CLR
    /// string.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "to_jsonb")]
    public static string ToJsonb(string value)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Maps to jsonb_object with one keys argument and one values argument, both typed as strings.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_object")]
    public static string JsonbObject(string keys, string values)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// The jsonb_build_array overloads follow the same scheme as the json class: one to five
    /// arguments, all string, all long or all double, chosen by C# overload resolution when the
    /// query is written; for example BuildArray(1.5, 2.5) binds the two-double overload.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(string value)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(string value1, string value2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(string value1, string value2, string value3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(string value1, string value2, string value3, string value4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(string value1, string value2, string value3, string value4, string value5)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(long value)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(long value1, long value2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(long value1, long value2, long value3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(long value1, long value2, long value3, long value4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(long value1, long value2, long value3, long value4, long value5)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(double value)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(double value1, double value2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(double value1, double value2, double value3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(double value1, double value2, double value3, double value4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_build_array")]
    public static string BuildArray(double value1, double value2, double value3, double value4, double value5)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// jsonb_array_length is surfaced as a plain int.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_array_length")]
    public static int ArrayLength(string jsonb)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_typeof")]
    public static string TypeOf(string jsonb)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_strip_nulls")]
    public static string StripNulls(string jsonb)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Has no counterpart in PgSqlJsonFunctions; jsonb_pretty returns the value as indented text.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_pretty")]
    public static string Pretty(string jsonb)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Path elements are applied in order starting at fromJson, one to five of them; for the
    /// document {"a":[10,20]} and the elements "a", "1", the result is 20, because a text element
    /// applied to an array is read as a zero-based index.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement1, string pathElement2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement1, string pathElement2, string pathElement3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement1, string pathElement2, string pathElement3, string pathElement4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path")]
    public static string ExtractPath(string fromJson, string pathElement1, string pathElement2, string pathElement3, string pathElement4, string pathElement5)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Returns the value at the end of the path as text rather than jsonb; with the document above
    /// and the elements "a", "0", it yields 10 as text.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1, string pathElement2)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1, string pathElement2, string pathElement3)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1, string pathElement2, string pathElement3, string pathElement4)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "jsonb_extract_path_text")]
    public static string ExtractPathText(string fromJson, string pathElement1, string pathElement2, string pathElement3, string pathElement4, string pathElement5)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// The jsonb accessors pass their arguments to the same JsonGetArrayElement,
    /// JsonGetArrayElementAsText, JsonGetObjectField and JsonGetObjectFieldAsText names as the json
    /// class; index is an int and key is a string.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "JsonGetArrayElement")]
    public static string GetArrayElement(string jsonb, int index)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "JsonGetArrayElementAsText")]
    public static string GetArrayElementAsText(string jsonb, int index)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "JsonGetObjectField")]
    public static string GetObjectField(string jsonb, string key)
    {
      throw ThrowSpecialFunctionException();
    }
    [EdmFunction("Devart.Data.PostgreSql", "JsonGetObjectFieldAsText")]
    public static string GetObjectFieldAsText(string jsonb, string key)
    {
      throw ThrowSpecialFunctionException();
    }
    /// <summary>
    /// Builds, without throwing, the exception that each stub throws; its message is the same text
    /// used by the json and text function classes.
    /// </summary>
    private static NotSupportedException ThrowSpecialFunctionException()
    {
      return new NotSupportedException("This function can only be invoked from LINQ to Entities.");
    }
  }
}
