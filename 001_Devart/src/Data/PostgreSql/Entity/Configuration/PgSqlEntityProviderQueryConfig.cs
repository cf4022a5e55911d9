/*
 * Public query options for the PostgreSQL provider. NewGuidGenerationMethod is kept in this
 * object. Every other property reads and writes the settings returned by
 * ProviderRegistry.CommandProvider() on each access, so those values live there rather than here.
 */
using System.ComponentModel;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity.Configuration
{
  public class PgSqlEntityProviderQueryConfig
  {
    private NewGuidGenerationMethod newGuidGenerationMethod;

    internal PgSqlEntityProviderQueryConfig()
    {
    }

    public bool NoEscapeLike
    {
      get { return ProviderRegistry.CommandProvider().GetNoEscapeLike(); }
      set { ProviderRegistry.CommandProvider().SetNoEscapeLike(value); }
    }

    public bool CaseInsensitiveLike
    {
      get { return ProviderRegistry.CommandProvider().GetCaseInsensitiveLike(); }
      set { ProviderRegistry.CommandProvider().SetCaseInsensitiveLike(value); }
    }

    public bool CaseInsensitiveComparison
    {
      get { return ProviderRegistry.CommandProvider().GetCaseInsensitiveComparison(); }
      set { ProviderRegistry.CommandProvider().SetCaseInsensitiveComparison(value); }
    }

    public bool UseCSharpNullComparisonBehavior
    {
      get { return ProviderRegistry.CommandProvider().GetUseCSharpNullComparisonBehavior(); }
      set { ProviderRegistry.CommandProvider().SetUseCSharpNullComparisonBehavior(value); }
    }

    public NewGuidGenerationMethod NewGuidGenerationMethod
    {
      get { return newGuidGenerationMethod; }
      set { newGuidGenerationMethod = value; }
    }

    /// <summary>
    /// Maps the nullable nulls-first setting: null to Default, true to NullsFirst, false to
    /// NullsLast.
    /// </summary>
    public OrderByNullBehavior OrderByNullBehavior
    {
      get
      {
        if (!ProviderRegistry.CommandProvider().GetOrderByNullsFirst().HasValue)
          return OrderByNullBehavior.Default;

        if (ProviderRegistry.CommandProvider().GetOrderByNullsFirst().Value)
          return OrderByNullBehavior.NullsFirst;

        return OrderByNullBehavior.NullsLast;
      }
      set
      {
        // Default, and any value other than NullsFirst or NullsLast, clears the setting back to
        // null.
        switch (value)
        {
          case OrderByNullBehavior.NullsFirst:
            ProviderRegistry.CommandProvider().SetOrderByNullsFirst(true);
            break;
          case OrderByNullBehavior.NullsLast:
            ProviderRegistry.CommandProvider().SetOrderByNullsFirst(false);
            break;
          default:
            ProviderRegistry.CommandProvider().SetOrderByNullsFirst(null);
            break;
        }
      }
    }

    /// <summary>
    /// Hidden from editor member lists. Both accessors cast between QueryOptimizations and
    /// SqlOptionFlags by underlying value, so flag combinations pass through unchanged.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public QueryOptimizations Optimizations
    {
      get { return (QueryOptimizations)ProviderRegistry.CommandProvider().GetOptimizations(); }
      set { ProviderRegistry.CommandProvider().SetOptimizations((SqlOptionFlags)value); }
    }
  }
}
