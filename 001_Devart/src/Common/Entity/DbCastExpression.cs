using Devart.Common.Entity;

/// <summary>
/// Conversion of an operand to a primitive type with a provider type code; the rewriters wrap
/// parameters and constants in it so the server sees a concrete type.
/// </summary>
internal class DbCastExpression : CastExpression
{
	public DbCastExpression(Devart.Common.Entity.DbExpression operand, PrimitiveTypeKind primitiveType, int databaseSpecificType) : base(operand, primitiveType, databaseSpecificType)
	{
	}
}
