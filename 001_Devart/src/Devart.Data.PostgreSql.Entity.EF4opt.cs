/*
 * Holds a product version string as a const, so code that references it gets the value copied in
 * at compile time.
 */
using System; 
using System.Data.Common; 
using System.Runtime.CompilerServices; 

using Devart.Common; 
using Devart.Common.Entity; 
using Devart.Data.PostgreSql; 
using Devart.Data.PostgreSql.Entity; 

internal class ProductInfo
{
    public const string Version = "7.24.2066.0";
}
