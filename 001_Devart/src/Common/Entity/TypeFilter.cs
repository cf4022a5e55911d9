/*
 * Builds a SQL condition from key names and optional value names for each key. AddKeys, AddValue
 * and AddCurrentSchema fill a dictionary from key to value list, and BuildFilterExpression turns
 * it into one parenthesised condition per key, joined by OR. The current-schema marker key is
 * rendered through the derived class's GetDefaultValue rather than as a quoted literal. Every
 * other key and value is case-normalised and has its single quotes doubled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.Common.Entity
{
  internal abstract class TypeFilter
  {
    /// <summary>
    /// Sentinel key compared by exact string value; it is never quoted or case-normalised in the
    /// output.
    /// </summary>
    public static string CurrentSchemaMarker = "Current SCHEMA {C353AD3D-7207-416E-A4C4-7FE3BEE0E887}";

    protected Dictionary<string, List<string>> valuesByKey = new Dictionary<string, List<string>>();
    /// <summary>
    /// When false, key conditions are left out and only the value conditions are emitted.
    /// </summary>
    protected bool includeKeyComparison = true;
    private bool isEmpty;

    protected TypeFilter()
    {
      this.IsEmpty = true;
    }

    internal abstract string GetDefaultValue();

    public bool IsEmpty
    {
      get { return isEmpty; }
      private set { isEmpty = value; }
    }

    /// <summary>
    /// All given keys share one list, so a value later added under any of them appears under all of
    /// them. A key that is already present makes Dictionary.Add throw.
    /// </summary>
    public void AddKeys(List<string> keys)
    {
      this.IsEmpty = false;
      List<string> values = new List<string>();
      foreach (string key in keys)
        valuesByKey.Add(key, values);
    }

    public void AddValue(string key, string value)
    {
      this.IsEmpty = false;
      // With name normalisation and schema substitution both on, a value equal to the source
      // schema name is stored as the target schema name.
      if (ProviderRegistry.FeatureFlagsInstance().NormalizeNames && ProviderFlags.SubstituteSchema && value == ProviderFlags.SourceSchemaName)
        value = ProviderFlags.TargetSchemaName;

      if (!valuesByKey.Keys.Contains(key))
        valuesByKey.Add(key, new List<string>());

      List<string> values = valuesByKey[key];
      // Duplicate values are skipped, compared before case normalisation, so "Abc" and "abc" are
      // both kept.
      if (!values.Contains(value))
        values.Add(value);
    }

    public void AddCurrentSchema()
    {
      this.AddKeys(new List<string>() { CurrentSchemaMarker });
    }

    public string BuildFilter(string keyColumn)
    {
      return this.BuildFilterExpression(keyColumn, null);
    }

    /// <summary>
    /// An empty filter yields "", and a single key gets no outer parentheses. For keys "public"
    /// with values a and b plus "sales" with no values, keyColumn k and valueColumn v give ((k =
    /// 'public' AND v IN ('a', separator, 'b')) then a newline, OR (k = 'sales')).
    /// </summary>
    public virtual string BuildFilterExpression(string keyColumn, string valueColumn)
    {
      StringBuilder builder = new StringBuilder();
      bool first = true;
      List<string> keys = valuesByKey.Keys.ToList();
      bool grouped = keys.Count > 1;
      if (grouped)
        builder.Append("(");

      foreach (string key in keys)
      {
        if (first)
          first = false;
        else
          builder.Append("\n    OR ");

        builder.Append("(");
        if (includeKeyComparison)
        {
          if (key == CurrentSchemaMarker)
            builder.AppendFormat("{0} = {1}", keyColumn, this.GetDefaultValue());
          else
          {
            string normalizedKey = this.NormalizeCase(key);
            builder.AppendFormat("{0} = '{1}'", keyColumn, EscapeLiteral(normalizedKey));
          }

          if (valueColumn != null && valuesByKey[key].Count > 0)
            builder.Append(" AND ");
        }

        if (valueColumn != null && valuesByKey[key].Count > 0)
        {
          List<string> values = valuesByKey[key];
          // A key whose values list is empty gets no value condition.
          if (values.Count == 1)
          {
            string normalizedValue = this.NormalizeCase(values[0]);
            builder.AppendFormat("{0} = '{1}'", valueColumn, EscapeLiteral(normalizedValue));
          }
          else
          {
            builder.AppendFormat("{0} IN (", valueColumn);
            bool firstValue = true;
            foreach (string value in values)
            {
              string normalizedValue = this.NormalizeCase(value);
              if (firstValue)
                firstValue = false;
              else
                builder.Append(ProviderRegistry.ConnectionProvider().ListSeparator());
              builder.AppendFormat("'{0}'", EscapeLiteral(normalizedValue));
            }
            builder.Append(")");
          }
        }
        builder.Append(")");
      }

      if (grouped)
        builder.Append(")");

      return builder.ToString();
    }

    /// <summary>
    /// A null value passes through as null.
    /// </summary>
    private static string EscapeLiteral(string value)
    {
      return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Forced upper case takes priority. Otherwise names are left unchanged unless NormalizeNames
    /// is set, in which case they become lower case by default, or upper case when a subclass turns
    /// IsLowerCaseDefault off.
    /// </summary>
    protected string NormalizeCase(string name)
    {
      if (this.IsUpperCaseForced)
        return name.ToUpperInvariant();

      if (!ProviderRegistry.FeatureFlagsInstance().NormalizeNames)
        return name;

      if (this.IsLowerCaseDefault)
        return name.ToLowerInvariant();

      return name.ToUpperInvariant();
    }

    protected virtual bool IsLowerCaseDefault
    {
      get { return true; }
    }

    protected virtual bool IsUpperCaseForced
    {
      get { return false; }
    }
  }
}
