/*
 * Holds six settings objects shared by all callers, each created once in the static constructor
 * and returned by static getters. The setters are private, so the objects are never replaced after
 * type initialization. The objects themselves can still be changed, and every caller shares them.
 * For example, calling FeatureFlagsInstance().IsThirdFlag(true) changes QuoteNameIfNeeded for all
 * callers. The private instance constructor means the class is used only through its static
 * members.
 */
using System.Runtime.CompilerServices;

namespace Devart.Common.Entity
{
	using Devart.Common;

	
	internal class ProviderRegistry
	{
		private static SqlFormattingSettings connectionProvider;
		
		private static ProviderSettings commandProvider;
		
		private static CommandOptions typeProvider;
		
		private static ProviderOptionsHolder metadataProvider;
		
		private static FeatureFlags featureFlagsInstance;
		
		private static ExpressionProviderSettings expressionProvider;
		
		private ProviderRegistry()
		{
		}
		
		/// <summary>
		/// Runs once, before the first access to any static member, so the getters never see
		/// uninitialized fields.
		/// </summary>
		static ProviderRegistry()
		{
			SetConnectionProvider(new SqlFormattingSettings());
			SetCommandProvider(new ProviderSettings());
			SetTypeProvider(new CommandOptions());
			SetMetadataProvider(new ProviderOptionsHolder());
			SetFeatureFlagsInstance(new FeatureFlags());
			SetExpressionProvider(new ExpressionProviderSettings());
			// Must come after SetFeatureFlagsInstance, because FeatureFlagsInstance() returns null
			// before that. This is the only flag given a starting value here, taken from
			// ProviderFlags.GetDefaultFlag().
			FeatureFlagsInstance().IsSecondFlag(ProviderFlags.GetDefaultFlag());
		}
		
		[SpecialName]
		public static SqlFormattingSettings ConnectionProvider()
		{
			return connectionProvider;
		}
		
		[SpecialName]
		private static void SetConnectionProvider(SqlFormattingSettings value)
		{
			connectionProvider = value;
		}
		
		[SpecialName]
		public static ProviderSettings CommandProvider()
		{
			return commandProvider;
		}
		
		[SpecialName]
		private static void SetCommandProvider(ProviderSettings value)
		{
			commandProvider = value;
		}
		
		[SpecialName]
		public static CommandOptions TypeProvider()
		{
			return typeProvider;
		}
		
		[SpecialName]
		private static void SetTypeProvider(CommandOptions value)
		{
			typeProvider = value;
		}
		
		[SpecialName]
		public static ProviderOptionsHolder MetadataProvider()
		{
			return metadataProvider;
		}
		
		[SpecialName]
		private static void SetMetadataProvider(ProviderOptionsHolder value)
		{
			metadataProvider = value;
		}
		
		[SpecialName]
		public static FeatureFlags FeatureFlagsInstance()
		{
			return featureFlagsInstance;
		}
		
		[SpecialName]
		private static void SetFeatureFlagsInstance(FeatureFlags value)
		{
			featureFlagsInstance = value;
		}
		
		[SpecialName]
		public static ExpressionProviderSettings ExpressionProvider()
		{
			return expressionProvider;
		}
		
		[SpecialName]
		private static void SetExpressionProvider(ExpressionProviderSettings value)
		{
			expressionProvider = value;
		}
	}
}
