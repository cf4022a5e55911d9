/*
 * Mutable SQL generation switches for LIKE escaping, case-insensitive LIKE and comparison, null
 * comparison semantics, ordering and optimizations, each a plain field behind a getter and setter.
 */
namespace Devart.Common.Entity
{
  internal class ProviderSettings
  {
    #region Constructors

    public ProviderSettings()
    {
      // Every boolean switch starts off and optimizations start as Both; the nulls-first field is
      // not set here and stays null.
      SetNoEscapeLike(false);
      SetCaseInsensitiveLike(false);
      SetCaseInsensitiveComparison(false);
      SetAllowNonDeterministicOrder(false);
      SetOptimizations(SqlOptionFlags.Both);
      SetUseCSharpNullComparisonBehavior(false);
    }

    #endregion

    #region Properties

    bool bool_NoEscapeLike;
    /// <summary>
    /// Set while a migration runs; LIKE arguments are then left unescaped.
    /// </summary>
    public bool UseDatabaseMigration
    {
      get { return useDatabaseMigration; }
      set { useDatabaseMigration = value; }
    }

    /// <summary>
    /// The constructor does not touch this one, so it starts false.
    /// </summary>
    private bool useDatabaseMigration;

    public bool GetNoEscapeLike()
    {
      return bool_NoEscapeLike;
    }
    public void SetNoEscapeLike(bool value)
    {
      bool_NoEscapeLike = value;
    }

    bool bool_CaseInsensitiveLike;
    public bool GetCaseInsensitiveLike()
    {
      return bool_CaseInsensitiveLike;
    }
    public void SetCaseInsensitiveLike(bool value)
    {
      bool_CaseInsensitiveLike = value;
    }

    bool bool_CaseInsensitiveComparison;
    public bool GetCaseInsensitiveComparison()
    {
      return bool_CaseInsensitiveComparison;
    }
    public void SetCaseInsensitiveComparison(bool value)
    {
      bool_CaseInsensitiveComparison = value;
    }

    bool bool_UseCSharpNullComparisonBehavior;
    public bool GetUseCSharpNullComparisonBehavior()
    {
      return bool_UseCSharpNullComparisonBehavior;
    }
    public void SetUseCSharpNullComparisonBehavior(bool value)
    {
      bool_UseCSharpNullComparisonBehavior = value;
    }

    bool bool_AllowNonDeterministicOrder;
    public bool GetAllowNonDeterministicOrder()
    {
      return bool_AllowNonDeterministicOrder;
    }
    public void SetAllowNonDeterministicOrder(bool value)
    {
      bool_AllowNonDeterministicOrder = value;
    }

    /// <summary>
    /// Three states: null leaves null ordering unspecified, while true and false pick nulls first
    /// or last, as the query config's OrderByNullBehavior maps them.
    /// </summary>
    bool? bool_OrderByNullsFirst;
    public bool? GetOrderByNullsFirst()
    {
      return bool_OrderByNullsFirst;
    }
    public void SetOrderByNullsFirst(bool? value)
    {
      bool_OrderByNullsFirst = value;
    }

    SqlOptionFlags optimizations;
    public SqlOptionFlags GetOptimizations()
    {
      return optimizations;
    }
    public void SetOptimizations(SqlOptionFlags value)
    {
      optimizations = value;
    }
    #endregion

    /// <summary>
    /// True only when every bit of o is set, so a combined mask with one bit missing gives false,
    /// and a zero mask always gives true.
    /// </summary>
    public bool HasOptimization(SqlOptionFlags o)
    {
      return (this.GetOptimizations() & o) == o;
    }
  }
}
