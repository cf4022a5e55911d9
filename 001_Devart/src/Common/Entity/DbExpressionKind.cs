namespace Devart.Common.Entity
{
  /// <summary>
  /// Kinds of the provider's own expression nodes. The names and order follow
  /// System.Data.Common.CommandTrees.DbExpressionKind, so a framework kind converts by name;
  /// PropertyAlias (a column of an inner SELECT) and VariableReference come after them.
  /// </summary>
  internal enum DbExpressionKind
  {
    All, And, Any, Case, Cast, Constant, CrossApply, CrossJoin, Deref, Distinct, Divide, Element, EntityRef, Equals, Except, Filter,
    FullOuterJoin, Function, GreaterThan, GreaterThanOrEquals, GroupBy, InnerJoin, Intersect, IsEmpty, IsNull, IsOf, IsOfOnly, LeftOuterJoin,
    LessThan, LessThanOrEquals, Like, Limit, Minus, Modulo, Multiply, NewInstance, Not, NotEquals, Null, OfType, OfTypeOnly, Or, OuterApply,
    ParameterReference, Plus, Project, Property, Ref, RefKey, RelationshipNavigation, Scan, Skip, Sort, Treat, UnaryMinus, UnionAll, Variable,
    Lambda, PropertyAlias, VariableReference
  }
}
