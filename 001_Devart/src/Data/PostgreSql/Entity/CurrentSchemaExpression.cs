/*
 * Supplies PostgreSQL's current_schema() function call as a default value expression.
 */
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity {
  internal class CurrentSchemaExpression : TypeFilter {

    public CurrentSchemaExpression() {
    }

    internal override string GetDefaultValue() {
      return "current_schema()";
    }
  }
}
