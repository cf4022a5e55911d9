/*
 * Assembles a SELECT statement from separate fragments and writes it in clause order. The order is
 * SELECT [DISTINCT], the projection or "*", FROM, then WHERE, GROUP BY, HAVING and ORDER BY when
 * they are non-empty, and finally a limit hook. Before writing, it renames output columns whose
 * original name clashes with aliases of referenced items or of earlier columns. Derived classes
 * add projection and limit text through two virtual hooks and can set forceOrderBy. NameScopeStack
 * keeps nested name-to-entry scopes that are searched innermost first.
 */
namespace Devart.Common.Entity
{
	#region Class SelectStatement

	internal abstract class SelectStatement : IExpressionVisitorHandler
	{
		private System.Collections.Generic.List<NameEntry> columns;
		private SqlFragmentBuilder fromClause;

		private System.Collections.Generic.List<NameEntry> defaultColumns;

		private SqlFragmentBuilder groupByClause;

		private bool isDistinct;

		private bool requiresOrderBy;

		private SqlFragmentBuilder orderByClause;

		/// <summary>
		/// Only the keys are read while writing; the bool values are not consulted here.
		/// </summary>
		private System.Collections.Generic.Dictionary<NameEntry, bool> referencedItems;

		private System.Collections.Generic.Dictionary<string, NameEntry> namedSources;

		private bool shouldQualifyNames;

		private SqlFragmentBuilder projectionClause;

		private SqlFragmentBuilder whereClause;

		private SqlFragmentBuilder havingClause;

		protected bool forceOrderBy;

		private SqlContext context;

		private System.Collections.Generic.List<TypeFacetBase> items;

		#region Constructors

		/// <summary>
		/// Projection and FROM fragments exist from construction; the other clauses are created
		/// lazily by their properties.
		/// </summary>
		public SelectStatement(SqlContext sqlContext)
		{
			context = sqlContext;
			projectionClause = this.CreateFragment();
			fromClause = this.CreateFragment();
			this.Items = new System.Collections.Generic.List<TypeFacetBase>();
		}

		#endregion

		private SqlFragmentBuilder CreateFragment()
		{
			return new SqlFragmentBuilder(context);
		}

		public void WriteSelect(IndentedSqlWriter writer, SqlContext sqlContext)
		{
			System.Collections.Generic.List<string> usedNames = null;
			System.Collections.Generic.List<NameEntry> columnList;
			// The first pass gathers aliases already taken by referenced items. An
			// EntityMemberGroup contributes the aliases of all its related members instead of its
			// own.
			if (referencedItems != null && 0 < referencedItems.Count)
			{
				foreach (NameEntry item in referencedItems.Keys)
				{
					EntityMemberGroup group = item as EntityMemberGroup;
					if (group != null)
					{
						foreach (NameEntry member in group.GetRelatedMembers())
						{
							if (usedNames == null)
							{
								usedNames = new System.Collections.Generic.List<string>();
							}

							usedNames.Add(member.Alias);
						}
					}
					else
					{
						if (usedNames == null)
						{
							usedNames = new System.Collections.Generic.List<string>();
						}

						usedNames.Add(item.Alias);
					}
				}
			}

			// Explicit Columns win over the defaults. Reading the field rather than DefaultColumns
			// avoids creating an empty default list.
			columnList = this.Columns ?? defaultColumns;
			if (columnList != null)
			{
				foreach (NameEntry column in columnList)
				{
					// Each column's original name is compared with the collected aliases, and
					// every column's alias is then added, so later columns also clash with earlier
					// ones.
					if (usedNames != null && usedNames.Contains(column.OriginalName))
					{
						string newName;
						// The original name must already have an entry in i(), because the indexer
						// throws KeyNotFoundException otherwise. Example: a referenced alias "Id",
						// a column named "Id" stored at 0, and an unused "Id1" give the alias
						// "Id1". "Id" is then stored at 1 and "Id1" is added at 0.
						int counter = sqlContext.i()[column.OriginalName];
						do
						{
							counter++;
							newName = column.OriginalName + counter.ToString(System.Globalization.CultureInfo.InvariantCulture);
						}
						while (sqlContext.i().ContainsKey(newName));
						sqlContext.i()[column.OriginalName] = counter;
						column.Alias = newName;
						sqlContext.i()[newName] = 0;
					}

					if (usedNames == null)
					{
						usedNames = new System.Collections.Generic.List<string>();
					}

					usedNames.Add(column.Alias);
				}
			}

			IndentedSqlWriter indentWriter = writer;
			{
				int indent = indentWriter.GetIndentLevel();
				// Clause bodies are written one indent level deeper; the level is lowered again
				// after the limit hook.
				indentWriter.SetIndentLevel(indent + 1);
				writer.Write("SELECT ");
				if (this.IsDistinct)
				{
					writer.Write("DISTINCT ");
				}

				// WriteProjection runs before the projection fragment, so a derived class can emit
				// text ahead of the column list.
				this.WriteProjection(writer, sqlContext);
				if (projectionClause == null || this.ProjectionClause.IsEmpty())
				{
					writer.Write("*");
				}
				else
				{
					this.ProjectionClause.Handle(writer, sqlContext);
				}

				writer.WriteLine();
				writer.Write("FROM ");
				this.FromClause.Handle(writer, sqlContext);
				// Testing the field first avoids creating an empty fragment only to find it empty;
				// GROUP BY, HAVING and ORDER BY follow the same pattern.
				if (whereClause != null && !this.WhereClause.IsEmpty())
				{
					writer.WriteLine();
					writer.Write("WHERE ");
					this.WhereClause.Handle(writer, sqlContext);
				}

				if (groupByClause != null && !this.GroupByClause.IsEmpty())
				{
					writer.WriteLine();
					writer.Write("GROUP BY ");
					this.GroupByClause.Handle(writer, sqlContext);
				}

				if (havingClause != null && !this.HavingClause.IsEmpty())
				{
					writer.WriteLine();
					writer.Write("HAVING ");
					this.HavingClause.Handle(writer, sqlContext);
				}

				if (orderByClause != null && !this.OrderByClause.IsEmpty())
				{
					// A non-empty ORDER BY is left out unless the subclass forces it or
					// RequiresOrderBy is set.
					if (forceOrderBy || this.RequiresOrderBy)
					{
						writer.WriteLine();
						writer.Write("ORDER BY ");
						this.OrderByClause.Handle(writer, sqlContext);
					}
				}

				// Runs last, after ORDER BY, so any limit text follows every other clause.
				this.WriteLimit(writer, sqlContext);
				indentWriter = writer;
				indent = indentWriter.GetIndentLevel();
				indentWriter.SetIndentLevel(indent - 1);
			}
		}

		/// <summary>
		/// Writing this statement as an expression handler produces the full SELECT.
		/// </summary>
		void IExpressionVisitorHandler.Handle(IndentedSqlWriter writer, SqlContext sqlContext)
		{
			this.WriteSelect(writer, sqlContext);
		}

		protected virtual void WriteProjection(IndentedSqlWriter writer, SqlContext sqlContext)
		{
		}

		protected virtual void WriteLimit(IndentedSqlWriter writer, SqlContext sqlContext)
		{
		}

		internal System.Collections.Generic.List<NameEntry> Columns
		{
			get
			{
				return columns;
			}
			set
			{
				columns = value;
			}
		}

		internal SqlFragmentBuilder FromClause
		{
			get
			{
				return fromClause;
			}
		}

		internal System.Collections.Generic.List<NameEntry> DefaultColumns
		{
			get
			{
				if (defaultColumns == null)
				{
					defaultColumns = new System.Collections.Generic.List<NameEntry>();
				}

				return defaultColumns;
			}
		}

		internal SqlFragmentBuilder GroupByClause
		{
			get
			{
				if (groupByClause == null)
				{
					groupByClause = this.CreateFragment();
				}

				return groupByClause;
			}
		}

		internal SqlFragmentBuilder HavingClause
		{
			get
			{
				if (havingClause == null)
				{
					havingClause = this.CreateFragment();
				}

				return havingClause;
			}
		}

		internal bool IsDistinct
		{
			get
			{
				return isDistinct;
			}
			set
			{
				isDistinct = value;
			}
		}

		internal bool RequiresOrderBy
		{
			get
			{
				return requiresOrderBy;
			}
			set
			{
				requiresOrderBy = value;
			}
		}

		public SqlFragmentBuilder OrderByClause
		{
			get
			{
				if (orderByClause == null)
				{
					orderByClause = this.CreateFragment();
				}

				return orderByClause;
			}
		}

		internal System.Collections.Generic.Dictionary<NameEntry, bool> ReferencedItems
		{
			get
			{
				if (referencedItems == null)
				{
					referencedItems = new System.Collections.Generic.Dictionary<NameEntry, bool>();
				}

				return referencedItems;
			}
		}

		internal System.Collections.Generic.Dictionary<string, NameEntry> NamedSources
		{
			get
			{
				return namedSources;
			}
			set
			{
				namedSources = value;
			}
		}

		internal bool ShouldQualifyNames
		{
			get
			{
				return shouldQualifyNames;
			}
			set
			{
				shouldQualifyNames = value;
			}
		}

		internal SqlFragmentBuilder ProjectionClause
		{
			get
			{
				return projectionClause;
			}
		}

		public System.Collections.Generic.List<TypeFacetBase> Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		internal SqlFragmentBuilder WhereClause
		{
			get
			{
				if (whereClause == null)
				{
					whereClause = this.CreateFragment();
				}

				return whereClause;
			}
		}
	}

	#endregion

	#region Class NameScopeStack

	internal class NameScopeStack
	{
		/// <summary>
		/// Adds or replaces the name in the innermost scope. At least one PushScope must come
		/// first, otherwise the index is -1 and the indexer throws ArgumentOutOfRangeException.
		/// </summary>
		internal void Declare(string name, NameEntry entry)
		{
			scopes[scopes.Count - 1][name] = entry;
		}

		internal void PushScope()
		{
			// Scope keys compare case-insensitively under current-culture rules, unlike NameEntry
			// child scopes, which use ordinal rules.
			scopes.Add( //
				new System.Collections.Generic.Dictionary<string, NameEntry>(System.StringComparer.CurrentCultureIgnoreCase));
		}

		internal void PopScope()
		{
			// Must be paired with PushScope; popping with no scopes left throws
			// ArgumentOutOfRangeException.
			scopes.RemoveAt(scopes.Count - 1);
		}

		/// <summary>
		/// Searches from the innermost scope outward, so an inner declaration hides an outer one of
		/// the same name; returns null when no scope has the name.
		/// </summary>
		internal NameEntry Lookup(string name)
		{
			for (int index = scopes.Count - 1; index >= 0; index--)
			{
				if (scopes[index].ContainsKey(name))
				{
					return scopes[index][name];
				}
			}

			return null;
		}

		private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, NameEntry>> scopes = //
			new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, NameEntry>>();
	}

	#endregion
}
