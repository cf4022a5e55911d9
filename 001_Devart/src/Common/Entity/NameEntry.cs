/*
 * Holds one name used in generated SQL: the original name, the alias actually written, and a flag
 * saying the alias still has to be made unique. Handle resolves a pending alias the first time the
 * entry is written. It checks the alias against names recorded in the context, adds a numeric
 * suffix or switches to a short "R" name, then records the result. Entries built with a scope
 * dictionary are marked nested and carry those child scopes.
 */
namespace Devart.Common.Entity
{
	#region Class NameEntry

	internal class NameEntry : IExpressionVisitorHandler
	{
		/// <summary>
		/// Created on first access to ChildScopes when the constructor received null, so plain
		/// entries hold no dictionary until one is asked for.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, NameEntry> childScopes;

		private string originalName;

		private bool aliasPending;

		private string alias;

		private bool isNested;

		private bool isSelected;

		private DbExpression entityType;

		#region Constructors

		public NameEntry(string name, DbExpression type) : this(name, type, (System.Collections.Generic.Dictionary<string, NameEntry>)null, false)
		{
		}

		public NameEntry(string name, DbExpression type, System.Collections.Generic.Dictionary<string, NameEntry> scopes) : this(name, type, scopes, true)
		{
		}

		/// <summary>
		/// Alias starts out equal to the original name; only Handle or the Alias setter changes it
		/// afterwards.
		/// </summary>
		private NameEntry(string name, DbExpression type, System.Collections.Generic.Dictionary<string, NameEntry> scopes, bool nested)
		{
			originalName = name;
			alias = name;
			this.EntityType = type;
			childScopes = scopes;
			this.IsNested = nested;
		}

		#endregion

		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				isSelected = value;
			}
		}

		public void Handle(IndentedSqlWriter writer, SqlContext context)
		{
			if (this.AliasPending)
			{
				int suffix;
				// Example: "Extent1" is stored at 0 and "Extent11" is already present. The suffix
				// goes to 1 and hits "Extent11", then 2 gives the free "Extent12". "Extent1" is
				// then stored at 2, so the next clash starts counting from there.
				if (context.h().TryGetValue(this.Alias, out suffix))
				{
					string newName;
					do
					{
						suffix++;
						newName = this.Alias + suffix.ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
					while (context.h().ContainsKey(newName));
					context.h()[this.Alias] = suffix;
					// When q() is positive and the suffixed name is longer than it, numbering
					// restarts at "R1", "R2" and so on until an unused name turns up.
					if (context.q() > 0 && newName.Length > context.q())
					{
						suffix = 0;
						do
						{
							suffix++;
							newName = "R" + suffix.ToString(System.Globalization.CultureInfo.InvariantCulture);
						}
						while (context.h().ContainsKey(newName));
					}

					this.Alias = newName;
				}

				// The final alias is recorded at 0 whether or not it was renamed, so later entries
				// with the same name clash with it and start their own count.
				context.h()[this.Alias] = 0;
				this.AliasPending = false;
			}

			writer.Write(context.t().c(this.Alias));
		}

		internal System.Collections.Generic.Dictionary<string, NameEntry> ChildScopes
		{
			get
			{
				if (childScopes == null)
				{
					// Keys compare without regard to case, using ordinal rules.
					childScopes = new System.Collections.Generic.Dictionary<string, NameEntry>(System.StringComparer.OrdinalIgnoreCase);
				}

				return childScopes;
			}
		}

		public string OriginalName
		{
			get
			{
				return originalName;
			}
		}

		internal bool AliasPending
		{
			get
			{
				return aliasPending;
			}
			set
			{
				aliasPending = value;
			}
		}

		public string Alias
		{
			get
			{
				return alias;
			}
			set
			{
				alias = value;
			}
		}

		internal bool IsNested
		{
			get
			{
				return this.isNested;
			}
			set
			{
				this.isNested = value;
			}
		}

		internal DbExpression EntityType
		{
			get
			{
				return entityType;
			}
			set
			{
				entityType = value;
			}
		}
	}

	#endregion
}
