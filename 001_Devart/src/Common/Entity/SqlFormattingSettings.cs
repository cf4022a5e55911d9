namespace Devart.Common.Entity
{
  /// <summary>
  /// Operators and list separator of the generated SQL and the formatting switches of the
  /// SqlFormatting configuration (multi-line statements, extra spaces, indenting, column list
  /// stacking). Each switch is read by one method and set by the next letter's method.
  /// </summary>
  internal class SqlFormattingSettings
  {
    private bool multilineStatements;
    private bool extraSpaces;
    private bool indenting;
    private bool columnListStacking;

    public SqlFormattingSettings()
    {
    }

    public bool a() { return multilineStatements; }
    public void b(bool value) { multilineStatements = value; }
    public bool b() { return extraSpaces; }
    public void c(bool value) { extraSpaces = value; }
    public bool c() { return indenting; }
    public void d(bool value) { indenting = value; }
    public bool d() { return columnListStacking; }
    public void e(bool value) { columnListStacking = value; }

    /// <summary>
    /// Turns every formatting switch on.
    /// </summary>
    public void s()
    {
      multilineStatements = extraSpaces = indenting = columnListStacking = true;
    }

    /// <summary>
    /// Turns every formatting switch off.
    /// </summary>
    public void t()
    {
      multilineStatements = extraSpaces = indenting = columnListStacking = false;
    }

    private string Operator(string op)
    {
      return extraSpaces ? " " + op + " " : op;
    }

    public string AddOperator() { return Operator("+"); }
    public string SubtractOperator() { return Operator("-"); }
    public string MultiplyOperator() { return Operator("*"); }
    public string DivideOperator() { return Operator("/"); }
    public string ConcatOperator() { return Operator("||"); }
    public string EqualOperator() { return Operator("="); }
    public string GreaterThanOperator() { return Operator(">"); }
    public string AssignmentOperator() { return Operator("="); }
    public string ListSeparator() { return extraSpaces ? ", " : ", "; }
  }
}
