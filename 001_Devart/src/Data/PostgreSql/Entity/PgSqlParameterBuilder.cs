/*
 * Builds PostgreSQL command parameters for a function call and adjusts them around execution.
 * BuildParameters turns each parameter reference into a PgSqlDbParameter, sends record and
 * refcursor returns as RefCursor return values, and may append a return_value cursor. Byte and
 * sbyte values are sent as Int16, and ApplyValue records each parameter's primitive kind so that
 * ResetParameters can convert output values back. One shared instance, created by the static
 * constructor, is reachable through Instance and does the type initialization for every builder.
 */
namespace Devart.Data.PostgreSql.Entity
{
  using System;
  using System.Data;
  using System.Data.Common;
  using System.Collections.Generic;
  using Devart.Common.Entity;
  using Devart.Common;

  internal class PgSqlParameterBuilder : ParameterBuilderBase
  {
    private static readonly PgSqlParameterBuilder s_ParameterConverter;
    /// <summary>
    /// Names of the RefCursor return-value parameters created by the last BuildParameters call;
    /// each call clears the list first.
    /// </summary>
    private readonly List<string> m_ReturnValueParameterNames;

    #region Constructors

    public PgSqlParameterBuilder()
      : base()
    {
      m_ReturnValueParameterNames = new List<string>();
    }

    internal static PgSqlParameterBuilder Instance
    {
      get { return s_ParameterConverter; }
    }

    static PgSqlParameterBuilder()
    {
      s_ParameterConverter = new PgSqlParameterBuilder();
    }

    #endregion

    #region Overrides

    protected override DbParameterBase NewParameter()
    {
      return new PgSqlDbParameter();
    }

    protected override DbParameterBase SelectExisting(List<DbParameterBase> targetCollection, DbParameterBase sourceParameter)
    {
      // Returns the first parameter with the same PgSqlType, direction, size, precision, scale and
      // value, or null when none matches. The name is not compared, and object.Equals lets two
      // null values match.
      PgSqlDbParameter source = (PgSqlDbParameter)sourceParameter;

      foreach (PgSqlDbParameter target in targetCollection) {
        if (target.PgSqlType == source.PgSqlType && target.Direction == source.Direction
            && target.Size == source.Size && target.Precision == source.Precision && target.Scale == source.Scale
            && object.Equals(target.Value, source.Value)) {
          return target;
        }
      }

      return null;
    }

    public override List<DbParameterBase> BuildParameters(FunctionDescriptor function)
    {
      List<DbParameterBase> parameters = new List<DbParameterBase>();
      m_ReturnValueParameterNames.Clear();

      foreach (ParameterReferenceExpression p in function.GetParameters()) {
        PgSqlDbParameter parameter = (PgSqlDbParameter)NewParameter();
        parameter.SetPrimitiveKind(p.PrimitiveType());
        parameter.ParameterName = p.ParameterName;

        // For a parameter reference, Size carries a type code rather than a length. The
        // record-return and refcursor-return codes become RefCursor return values whose names are
        // recorded. Every other parameter is typed by the shared instance and takes its direction
        // from Mode.
        PgSqlTypeOid sourceDbType = (PgSqlTypeOid)p.Size();
        if (sourceDbType == PgSqlTypeOid.RecordReturn || sourceDbType == PgSqlTypeOid.RefCursorReturn) {
          parameter.PgSqlType = PgSqlType.RefCursor;
          parameter.Direction = ParameterDirection.ReturnValue;
          m_ReturnValueParameterNames.Add(parameter.ParameterName);
        }
        else {
          s_ParameterConverter.InitializeParameter(parameter, (TypeFacetBase)p);
          parameter.Direction = ToParameterDirection(p.Mode);
        }
        parameters.Add(parameter);
      }

      // 4003 is the code GetStoreTypeCode gives refcursor, so a distinct function with that code
      // gets one extra RefCursor return value named return_value, placed after all of its own
      // parameters.
      if (function.GetIsDistinct() && function.Size == 4003) {
        PgSqlDbParameter parameter = (PgSqlDbParameter)NewParameter();
        parameter.SetPrimitiveKind(PrimitiveTypeKind.Default);
        parameter.ParameterName = "return_value";
        parameter.Direction = ParameterDirection.ReturnValue;
        parameter.PgSqlType = PgSqlType.RefCursor;
        parameters.Add(parameter);
      }

      return parameters;
    }

    public override void BuildParameters(IEnumerable<DbParameter> parameters, ServerVersionBase serverVersion)
    {
      foreach (PgSqlParameter dataParameter in parameters) {
      }
    }

    protected override DbType ResolveByteType(DbParameterBase parameter, TypeFacetBase facet)
    {
      PgSqlDbParameter typedParameter = (PgSqlDbParameter)parameter;
      // Byte is sent as Int16, matching the smallint store type that byte and sbyte get in the
      // provider manifest; ResetParameters narrows output values back.
      typedParameter.DbType = DbType.Int16;

      return typedParameter.DbType;
    }

    protected override DbType ResolveSByteType(DbParameterBase parameter, TypeFacetBase facet)
    {
      PgSqlDbParameter typedParameter = (PgSqlDbParameter)parameter;
      typedParameter.DbType = DbType.Int16;

      return typedParameter.DbType;
    }

    protected override void ApplyValue(DbParameterBase parameter, object value, DbType dbType, TypeFacetBase facet)
    {
      PgSqlDbParameter pgSqlParameter = (PgSqlDbParameter)parameter;

      base.ApplyValue(pgSqlParameter, value, dbType, facet);

      // Records the facet's primitive kind after the base has set the value, so that
      // ResetParameters can later tell byte and sbyte parameters apart.
      pgSqlParameter.SetPrimitiveKind(facet.PrimitiveTypeKind);
    }

    public override void ResetParameters(IEnumerable<DbParameter> parameters, ServerVersionBase serverVersion)
    {
      foreach (PgSqlParameter dataParameter in parameters) {
        PgSqlDbParameter parameter = dataParameter as PgSqlDbParameter;

        // Only Output and InputOutput parameters with a value that is neither null nor DBNull are
        // converted. A value outside the target range, such as 300 for Byte, makes Convert throw
        // OverflowException.
        if (parameter != null && parameter.Value != null && !(parameter.Value is DBNull)) {
          if (parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Output) {
            switch (parameter.GetPrimitiveKind()) {
              case PrimitiveTypeKind.Byte:
                parameter.Value = Convert.ToByte(parameter.Value);
                break;
              case PrimitiveTypeKind.SByte:
                parameter.Value = Convert.ToSByte(parameter.Value);
                break;
            }
          }
        }
      }
    }

    #endregion
  }
}
