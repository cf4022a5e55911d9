/*
 * Four independent boolean switches plus a name-casing switch, shared through
 * ProviderRegistry.FeatureFlagsInstance. Each flag has a getter overload and a setter overload,
 * and a through d are aliases for the first through fourth flags. ProviderRegistry sets the second
 * flag at startup, and PgSqlTypeHelper.QuoteNameIfNeeded reads the third to skip quoting.
 */
using System.Runtime.CompilerServices;

namespace Devart.Common.Entity
{
	using Devart.Common;

	
	internal class FeatureFlags
	{
		private bool isFirstFlag;
		
		private bool isSecondFlag;
		
		private bool isThirdFlag;
		
		private bool isFourthFlag;
		
		public FeatureFlags()
		{
			// Sets each of the four flags to off. caseInsensitiveNames is not set here, so it
			// starts as false, the field default.
			IsFirstFlag(false);
			IsSecondFlag(false);
			IsThirdFlag(false);
			IsFourthFlag(false);
		}
		
		[SpecialName]
		public bool IsFirstFlag()
		{
			return this.isFirstFlag;
		}
		
		[SpecialName]
		public void IsFirstFlag(bool value)
		{
			this.isFirstFlag = value;
		}
		
		[SpecialName]
		public bool IsSecondFlag()
		{
			return this.isSecondFlag;
		}
		
		[SpecialName]
		public void IsSecondFlag(bool value)
		{
			this.isSecondFlag = value;
		}
		
		[SpecialName]
		public bool IsThirdFlag()
		{
			return this.isThirdFlag;
		}
		
		[SpecialName]
		public void IsThirdFlag(bool value)
		{
			this.isThirdFlag = value;
		}
		
		[SpecialName]
		public bool IsFourthFlag()
		{
			return this.isFourthFlag;
		}
		
		[SpecialName]
		public void IsFourthFlag(bool value)
		{
			this.isFourthFlag = value;
		}

		// The Workarounds configuration: IgnoreSchemaName (a), IgnoreDboSchemaName (b),
		// DisableQuoting (c), UseInvariantProviderManifestToken (d).
		public bool a() { return IsFirstFlag(); }
		public void a(bool value) { IsFirstFlag(value); }
		public bool b() { return IsSecondFlag(); }
		public void b(bool value) { IsSecondFlag(value); }
		public bool c() { return IsThirdFlag(); }
		public void c(bool value) { IsThirdFlag(value); }
		public bool d() { return IsFourthFlag(); }
		public void d(bool value) { IsFourthFlag(value); }

		/// <summary>
		/// Separate from the four flags: it has no single-letter alias and the constructor does not
		/// touch it.
		/// </summary>
		private bool caseInsensitiveNames;

		/// <summary>
		/// Schema and table names are compared and written in lower case (unquoted PostgreSQL names).
		/// </summary>
		public bool CaseInsensitiveNames()
		{
			return caseInsensitiveNames;
		}

		public void CaseInsensitiveNames(bool value)
		{
			caseInsensitiveNames = value;
		}

		public bool NormalizeNames
		{
			// Read-only view of the same field that CaseInsensitiveNames(bool) sets, so the two
			// always agree.
			get { return caseInsensitiveNames; }
		}

		/// <summary>
		/// With UseInvariantProviderManifestToken the manifest token is the server's invariant
		/// description.
		/// </summary>
		public bool UseExtendedDescription()
		{
			// Returns the fourth flag, so it changes whenever d(bool) or IsFourthFlag(bool) is
			// called.
			return IsFourthFlag();
		}
	}
}
