/*
 * Supplies derived providers with their schema and mapping resources, EDM-to-store type
 * resolution, store type names and LIKE escaping. GetDbInformation maps each requested information
 * type to an embedded version 1 or version 3 resource. Store schema definitions are loaded into an
 * XmlDocument and stamped with the manifest token, which comes from the server version object
 * given to the constructor, and are then returned through a fresh reader. Type mapping passes
 * through GetPrimitiveType and the abstract ResolveStoreType, and BuildStoreTypeName then adds
 * precision, scale or length suffixes. The nested ManifestFilter lets subclasses drop Types and
 * Functions entries from a manifest document.
 */
using System;
using System.Text;
using Devart.Common.Entity;
using Devart.Data.PostgreSql;
using System.Collections.ObjectModel;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Globalization;
using System.IO;

namespace Devart.Common.Entity
{
  internal abstract class ProviderManifestBase : DbXmlEnabledProviderManifest
  {
    #region Initial schema

    /// <summary>
    /// GetDbInformation matches these three names before the base class's unversioned names; they
    /// select the version 3 resources, while the unversioned names select version 1.
    /// </summary>
    private const string initialStoreSchemaDefinitionName = "StoreSchemaDefinitionVersion3";
    private const string initialStoreSchemaMappingName = "StoreSchemaMappingVersion3";
    private const string initialConceptualSchemaDefinitionName = "ConceptualSchemaDefinitionVersion3";

    #endregion
    
    /// <summary>
    /// Server version object from the constructor; GetManifestToken reads its description, and that
    /// text is written into every store schema definition.
    /// </summary>
    private ServerVersionBase providerServices;

    /// <summary>
    /// Reserved MaxLength values by which model strings of the full-text types are recognised.
    /// </summary>
    internal const int TsQueryMaxLength = 1073741822;
    internal const int TsVectorMaxLength = 1073741821;

    internal abstract int GetStoreTypeCode(string storeTypeName);

    /// <summary>
    /// GetStoreType passes null for storeDataTypeName, so only the EDM type decides the result;
    /// GetStoreTypeName passes the caller's name through.
    /// </summary>
    internal abstract TypeUsage ResolveStoreType(TypeUsage edmTypeUsage, System.Data.Metadata.Edm.PrimitiveTypeKind primitiveTypeKind, string storeDataTypeName);

    /// <summary>
    /// The base constructor reads the manifest from reader before the null check on
    /// providerServices runs, so a manifest error surfaces first.
    /// </summary>
    public ProviderManifestBase(ServerVersionBase providerServices, XmlReader reader) : base(reader)
    {
      ArgumentValidator.RequireNotNull(providerServices, "storage");
      
      this.SetStorage(providerServices);
    }

    /// <summary>
    /// Names resolve against the assembly that declares ProviderManifestBase, even when a derived
    /// class is defined in another assembly.
    /// </summary>
    protected static XmlReader OpenManifestResource(string resourceName)
    {
      return XmlReader.Create(typeof(ProviderManifestBase).Assembly.GetManifestResourceStream(resourceName));
    }

    /// <summary>
    /// Both conceptual schema requests return null. Any name outside the six known ones throws
    /// ArgumentException.
    /// </summary>
    protected override XmlReader GetDbInformation(string informationType)
    {
      if (informationType == initialStoreSchemaDefinitionName)
        return GetStoreSchemaDefinitionForRequiredVersion(3);
      else if (informationType == initialStoreSchemaMappingName)
        return GetMappingResource(3);
      else if (informationType == initialConceptualSchemaDefinitionName)
        return null;
      else if (informationType == StoreSchemaDefinition)
        return GetStoreSchemaDefinitionForRequiredVersion(1);
      else if (informationType == StoreSchemaMapping)
        return GetMappingResource(1);
      else if (informationType == ConceptualSchemaDefinition)
        return null;
      else
        throw new ArgumentException(string.Format("Unexpected InformationType '{0}'.", informationType));
    }

    /// <summary>
    /// Every store schema definition, whatever its version, is rewritten so that its
    /// ProviderManifestToken matches the current server description.
    /// </summary>
    private XmlReader GetStoreSchemaDefinitionForRequiredVersion(int requiredVersion)
    {
      XmlReader result = this.GetSchemaResource(requiredVersion);
      result = this.FixStoreSchemaDefinition(result);
      
      return result;
    }

    /// <summary>
    /// Only versions 1 and 3 are accepted; any other throws InvalidOperationException. For example,
    /// if NamespaceName were "A.B", version 1 would open
    /// "A.B.Entity.ProviderManifest.StoreSchemaDefinition.ssdl".
    /// </summary>
    protected virtual XmlReader GetSchemaResource(int requiredVersion)
    {
      switch (requiredVersion)
      {
        case 1:
          return OpenManifestResource(NamespaceName + ".Entity." + ResourceFolder + ".StoreSchemaDefinition.ssdl");

        case 3:
          return OpenManifestResource(NamespaceName + ".Entity." + ResourceFolder + ".StoreSchemaDefinitionVersion3.ssdl");

        default:
          throw new InvalidOperationException(string.Format("Unexpected version '{0}' of StoreSchemaDefinition.", requiredVersion));
      }
    }

    /// <summary>
    /// The whole document is held in memory, saved into a stream with a 64 KB starting capacity,
    /// and handed back as a new reader over that stream.
    /// </summary>
    private XmlReader FixStoreSchemaDefinition(XmlReader reader)
    {
      XmlDocument storeSchemaDefinition = new XmlDocument();
      storeSchemaDefinition.Load(reader);

      SetManifestToken(storeSchemaDefinition);

      MemoryStream stream = new MemoryStream(1024 * 64);
      storeSchemaDefinition.Save(stream);

      // Without rewinding, the new reader would start at the end of the stream and read no
      // content.
      stream.Seek(0, SeekOrigin.Begin);

      reader = XmlReader.Create(stream);
      return reader;
    }

    /// <summary>
    /// Requires a root element named Schema that already carries a ProviderManifestToken attribute;
    /// otherwise the indexers return null and setting Value fails.
    /// </summary>
    protected virtual void SetManifestToken(XmlDocument doc)
    {
      doc["Schema"].Attributes["ProviderManifestToken"].Value = GetManifestToken();
    }

    /// <summary>
    /// Mirrors GetSchemaResource for the .msl mapping files and accepts the same two versions.
    /// </summary>
    protected virtual XmlReader GetMappingResource(int requiredVersion)
    {
      switch (requiredVersion)
      {
        case 1:
          return OpenManifestResource(NamespaceName + ".Entity." + ResourceFolder + ".StoreSchemaMapping.msl");

        case 3:
          return OpenManifestResource(NamespaceName + ".Entity." + ResourceFolder + ".StoreSchemaMappingVersion3.msl");

        default:
          throw new InvalidOperationException(string.Format("Unexpected version '{0}' of StoreSchemaMapping.", requiredVersion));
      }
    }
    
    /// <summary>
    /// Folder segment placed between "Entity." and the file name in every resource name; override
    /// it to load resources from another folder.
    /// </summary>
    protected virtual string ResourceFolder
    {
      get { return "ProviderManifest"; }
    }
    
    public override ReadOnlyCollection<PrimitiveType> GetStoreTypes()
    {
      return base.GetStoreTypes();
    }

    public override ReadOnlyCollection<FacetDescription> GetFacetDescriptions(EdmType edmType)
    {
      return base.GetFacetDescriptions(edmType);
    }

    public override ReadOnlyCollection<EdmFunction> GetStoreFunctions()
    {
      return base.GetStoreFunctions();
    }

    /// <summary>
    /// A non-primitive EDM type never reaches ResolveStoreType, because GetPrimitiveType throws
    /// NotSupportedException first.
    /// </summary>
    public override TypeUsage GetStoreType(TypeUsage edmTypeUsage)
    {
      System.Data.Metadata.Edm.PrimitiveTypeKind primitiveTypeKind = GetPrimitiveType(edmTypeUsage);

      return ResolveStoreType(edmTypeUsage, primitiveTypeKind, null);
    }

    /// <summary>
    /// Unlike GetStoreType, this passes the caller's storeDataTypeName to ResolveStoreType and uses
    /// it again as the name override when rendering the text.
    /// </summary>
    internal string GetStoreTypeName(TypeUsage edmTypeUsage, bool useDefaultStoreType, string storeDataTypeName)
    {
      System.Data.Metadata.Edm.PrimitiveTypeKind primitiveTypeKind = GetPrimitiveType(edmTypeUsage);

      TypeUsage result = ResolveStoreType(edmTypeUsage, primitiveTypeKind, storeDataTypeName);
      return BuildStoreTypeName(result, useDefaultStoreType, storeDataTypeName);
    }

    /// <summary>
    /// Rejects a null usage and any usage whose EdmType is not a PrimitiveType; only primitive
    /// kinds continue to store type resolution.
    /// </summary>
    private static System.Data.Metadata.Edm.PrimitiveTypeKind GetPrimitiveType(TypeUsage edmTypeUsage)
    {
      ArgumentValidator.RequireNotNull(edmTypeUsage, "edmTypeUsage");

      PrimitiveType edmPrimitiveType = edmTypeUsage.EdmType as PrimitiveType;
      if (edmPrimitiveType == null)
        throw UnsupportedTypeException(edmTypeUsage.ToString());

      return edmPrimitiveType.PrimitiveTypeKind;
    }

    protected static NotSupportedException NoStoreTypeException(TypeUsage edmTypeUsage, System.Data.Metadata.Edm.PrimitiveTypeKind primitiveTypeKind)
    {
      return new NotSupportedException(string.Format("There is no store type corresponding to the EDM type '{0}' of primitive type '{1}'.",
        edmTypeUsage, primitiveTypeKind));
    }

    #region EscapeLikeArgument/SupportsEscapingLikeArgument optimization

    /// <summary>
    /// Prefixes %, _ and the escape character with LikeEscapeCharacter so they match literally; no
    /// escaping is done when UseDatabaseMigration is set. With the default '/', "50%_a/b" becomes
    /// "50/%/_a//b".
    /// </summary>
    public override string EscapeLikeArgument(string text)
    {
      if (ProviderRegistry.CommandProvider().UseDatabaseMigration)
        return text;

      // Text containing none of the three special characters is returned as is, with no
      // allocation.
      if (!text.Contains("%") && !text.Contains("_"))
      {
        if (!text.Contains(LikeEscapeCharacter.ToString()))
          return text;
      }

      // Twice the input length covers the worst case, in which every character gets a prefix.
      StringBuilder builder = new StringBuilder(text.Length * 2);

      foreach (char ch in text)
      {
        if (ch == '%' || ch == '_')
        {
          builder.Append(LikeEscapeCharacter);
        }
        else if (ch == LikeEscapeCharacter)
        {
          // The escape character is doubled so that it is read as a literal rather than as an
          // escape.
          builder.Append(LikeEscapeCharacter);
        }
        builder.Append(ch);
      }

      return builder.ToString();
    }

    public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
    {
      // Reports the same character that EscapeLikeArgument inserts, so the escaped text and the
      // escape character declared alongside it agree.
      escapeCharacter = LikeEscapeCharacter;
      return true;
    }

    protected virtual char LikeEscapeCharacter
    {
      get { return '/'; }
    }

    #endregion

    /// <summary>
    /// Returns "" for a null usage or a null EdmType, and returns the bare EDM name for
    /// non-primitive types. A non-empty defaultName replaces the EDM name. This base version does
    /// not read useDefaultStoreType.
    /// </summary>
    protected virtual string BuildStoreTypeName(TypeUsage typeUsage, bool useDefaultStoreType, string defaultName)
    {
      string name = string.Empty;

      if (typeUsage == null)
        return name;

      if (typeUsage.EdmType == null)
        return name;

      name = typeUsage.EdmType.Name;

      PrimitiveType type = typeUsage.EdmType as PrimitiveType;
      if (type == null)
        return name;

      System.Data.Metadata.Edm.PrimitiveTypeKind primitiveTypeKind = type.PrimitiveTypeKind;

      if (!string.IsNullOrEmpty(defaultName))
        name = defaultName;

      switch (primitiveTypeKind)
      {
        // A suffix is added only when both the Precision and Scale facets exist and the precision
        // facet is not constant. For example, name "numeric" with precision 18 and scale 4 gives
        // "numeric(18,4)".
        case System.Data.Metadata.Edm.PrimitiveTypeKind.Decimal:
          {
            Facet precision = null;
            Facet scale = null;
            if (typeUsage.Facets.TryGetValue(FacetNames.PrecisionFacet, false, out precision) && typeUsage.Facets.TryGetValue(FacetNames.ScaleFacet, false, out scale) && precision != null && scale != null)
              if (!precision.Description.IsConstant)
              {
                StringBuilder typeBuilder = new StringBuilder(name.Length + 8);
                typeBuilder.Append(name);
                typeBuilder.Append('(');
                typeBuilder.Append(precision.Value.ToString());
                typeBuilder.Append(',');
                typeBuilder.Append(scale.Value.ToString());
                typeBuilder.Append(')');
                return typeBuilder.ToString();
              }
          }
          break;

        // A length is appended only when a non-constant MaxLength facet exists. An unbounded
        // length falls back to the facet's MaxValue, then to its DefaultValue, and otherwise gives
        // the bare name. For example, "varchar" with MaxLength 50 gives "varchar(50)".
        case System.Data.Metadata.Edm.PrimitiveTypeKind.Binary:
        case System.Data.Metadata.Edm.PrimitiveTypeKind.String:
          Facet maxLengthFacet = null;
          if (typeUsage.Facets.TryGetValue(FacetNames.MaxLengthFacet, false, out maxLengthFacet))
            if (maxLengthFacet != null && !maxLengthFacet.Description.IsConstant)
            {
              string length; 

              if (!maxLengthFacet.IsUnbounded)
                length = maxLengthFacet.Value.ToString();
              else
              {
                if (maxLengthFacet.Description.MaxValue.HasValue)
                  length = ((int)maxLengthFacet.Description.MaxValue).ToString(CultureInfo.InvariantCulture);
                else if (maxLengthFacet.Description.DefaultValue != null)
                  length = maxLengthFacet.Description.DefaultValue.ToString();
                else
                  return name;
              }

              return name + "(" + length + ")";
            }
            break;
      }

      return name;
    }

    /// <summary>
    /// The store primitive type is looked up by storeTypeName. A null maxLength creates the usage
    /// without an explicit length.
    /// </summary>
    protected TypeUsage CreateStringType(string storeTypeName, bool isUnicode, bool isFixedLen, int? maxLength, int version)
    {
      if (maxLength.HasValue)
        return TypeUsage.CreateStringTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName], isUnicode, isFixedLen, (int)maxLength);
      else
        return TypeUsage.CreateStringTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName], isUnicode, isFixedLen);
    }

    protected TypeUsage CreateDateTimeType(string storeTypeName, byte? precision, int version)
    {
      // A null precision is passed on, leaving the usage without an explicit precision.
      return TypeUsage.CreateDateTimeTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName], (byte?)precision);
    }

    protected TypeUsage CreateDateTimeOffsetType(string storeTypeName, byte? precision, int version)
    {
      return TypeUsage.CreateDateTimeOffsetTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName], (byte?)precision);
    }

    protected TypeUsage CreateBinaryType(string storeTypeName, bool isFixedLen, int? maxLength, int version)
    {
      if (maxLength.HasValue)
        return TypeUsage.CreateBinaryTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName], isFixedLen, (int)maxLength);
      else
        return TypeUsage.CreateBinaryTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName], isFixedLen);
    }

    /// <summary>
    /// Precision without scale uses scale 0, so precision 10 gives (10,0). Without a precision, the
    /// default decimal usage is created and any scale is ignored.
    /// </summary>
    protected TypeUsage CreateDecimalType(string storeTypeName, byte? precision, byte? scale, int version)
    {
      if (precision.HasValue)
      {
        if (scale.HasValue)
          return TypeUsage.CreateDecimalTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName], (byte)precision, (byte)scale);
        else
          return TypeUsage.CreateDecimalTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName], (byte)precision, 0);
      }
      else
        return TypeUsage.CreateDecimalTypeUsage(this.StoreTypeNameToStorePrimitiveType[storeTypeName]);
    }

    internal virtual int DefaultLength
    {
      get { return TypedExpression.DefaultSize; }
    }

    internal virtual int GetTypeSize( string dataTypeName )
    {
      return TypedExpression.DefaultSize;
    }

    /// <summary>
    /// The base version always reports PrimitiveTypeKind.Default and returns the size from
    /// GetTypeSize, which is the same default size for every name.
    /// </summary>
    internal virtual int ResolveTypeKind( string dataTypeName, out PrimitiveTypeKind primitiveType )
    {
      primitiveType = PrimitiveTypeKind.Default; // avoid unassigned var error
      return GetTypeSize( dataTypeName );
    }

    protected static NotSupportedException UnsupportedTypeException(string typename)
    {
      return new NotSupportedException(string.Format("The underlying provider does not support the type '{0}'.", typename));
    }
    
    internal ServerVersionBase GetStorage()
    {
      return providerServices;
    }

    private void SetStorage(ServerVersionBase value)
    {
      providerServices = value;
    }

    /// <summary>
    /// The same text is written into store schema definitions by SetManifestToken.
    /// </summary>
    internal string GetManifestToken()
    {
      return this.GetStorage().GetDescription();
    }
    
    /// <summary>
    /// Subclasses decide for each Types element and each Functions element whether it is removed,
    /// by setting needToRemove to true.
    /// </summary>
    protected abstract class ManifestFilter
    {
      protected ManifestFilter()
      {
      }

      protected abstract void FilterElement(XmlNode typeListNode, XmlAttribute typeNameAttribute, ref bool needToRemove);
      protected abstract void FilterFunction(XmlAttribute functionNameAttribute, ref bool needToRemove);

      /// <summary>
      /// Throws ArgumentNullException for a null reader. Requires a ProviderManifest root element
      /// with both Types and Functions children. Non-element children, such as comments, are always
      /// kept.
      /// </summary>
      public XmlReader FilterManifest(XmlReader reader)
      {
        if (reader == null)
          throw new ArgumentNullException("reader");

        XmlDocument providerManifest = new XmlDocument();
        providerManifest.Load(reader);

        XmlNode root = providerManifest["ProviderManifest"];
        
        XmlNode types = root["Types"];
        // Walking backwards means RemoveChild never shifts the index of a node that has not yet
        // been visited.
        for (int i = types.ChildNodes.Count - 1; i >= 0; i -= 1)
        {
          XmlNode node = types.ChildNodes[i];
          if (node.NodeType == XmlNodeType.Element)
          {
            XmlAttribute typeNameAttribute = node.Attributes["Name"];
            bool needToRemove = false;
            // Types filtering receives the whole node as well as its Name attribute, which is null
            // when the element has no Name.
            this.FilterElement(node, typeNameAttribute, ref needToRemove);
            if (needToRemove)
              types.RemoveChild(node);
          }
        }

        XmlNode functions = root["Functions"];
        for (int i = functions.ChildNodes.Count - 1; i >= 0; i -= 1)
        {
          XmlNode node = functions.ChildNodes[i];
          if (node.NodeType == XmlNodeType.Element)
          {
            XmlAttribute functionNameAttribute = node.Attributes["Name"];
            bool needToRemove = false;
            // Functions filtering receives only the Name attribute.
            this.FilterFunction(functionNameAttribute, ref needToRemove);
            if (needToRemove)
              functions.RemoveChild(node);
          }
        }

        // This number is only the stream's starting capacity; the MemoryStream grows beyond it as
        // needed.
        MemoryStream stream = new MemoryStream(this.GetMaxVersion());
        providerManifest.Save(stream);

        stream.Seek(0, SeekOrigin.Begin);

        reader = XmlReader.Create(stream);
        return reader;
      }

      protected virtual int GetMaxVersion()
      {
        return 160000;
      }
    }
  }
}
