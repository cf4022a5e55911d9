/*
 * Adds PostgreSQL paging to the shared SELECT writer. A non-empty ORDER BY is always kept, and an
 * optional LimitOffsetClause is written on its own line after it.
 */
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
	#region Class PgSqlSelectStatement

	internal class PgSqlSelectStatement : SelectStatement
	{
		private LimitOffsetClause limitOffset;

		#region Constructors

		public PgSqlSelectStatement(SqlContext context) : base(context)
		{
			// Makes any non-empty ORDER BY be written regardless of RequiresOrderBy.
			forceOrderBy = true;
		}

		#endregion

		protected override void WriteLimit(IndentedSqlWriter writer, SqlContext context)
		{
			if (this.LimitOffset != null)
			{
				writer.WriteLine();

				this.LimitOffset.Handle(writer, context);
			}
		}

		internal LimitOffsetClause LimitOffset
		{
			get
			{
				return limitOffset;
			}
			set
			{
				limitOffset = value;
			}
		}
	}

	#endregion

	#region Class LimitOffsetClause

	internal class LimitOffsetClause : IExpressionVisitorHandler
	{
		private IExpressionVisitorHandler offset;

		private IExpressionVisitorHandler limit;

		#region Constructors

		public LimitOffsetClause(IExpressionVisitorHandler offsetValue, IExpressionVisitorHandler limitValue)
		{
			offset = offsetValue;
			limit = limitValue;
		}

		#endregion

		/// <summary>
		/// Each part is optional, and the separating space appears only when both are written.
		/// Example: limit 10 with offset 20 gives "LIMIT 10 OFFSET 20 ", and offset 20 alone gives
		/// "OFFSET 20 ".
		/// </summary>
		public void Handle(IndentedSqlWriter writer, SqlContext context)
		{
			bool limitWritten = false;
			if (limit != null)
			{
				writer.Write("LIMIT ");
				limit.Handle(writer, context);
				limitWritten = true;
			}

			if (offset != null)
			{
				if (limitWritten)
				{
					writer.Write(" ");
				}

				writer.Write("OFFSET ");
				offset.Handle(writer, context);
			}

			// A trailing space is always written, even when both parts are null.
			writer.Write(" ");
		}

		public IExpressionVisitorHandler Limit
		{
			get
			{
				return limit;
			}
		}

		public IExpressionVisitorHandler Offset
		{
			get
			{
				return offset;
			}
		}
	}

	#endregion
}
