/*
 * Serves as the Entity Framework provider manifest for PostgreSQL. The manifest XML is loaded from
 * an embedded resource with spatial types and ST_ functions filtered out. SetManifestToken then
 * patches the defining queries of the SForeignKeys and STableColumns entity sets according to the
 * server version in the settings. GetEdmType maps store types to EDM types and ResolveStoreType
 * maps the other way, while BuildStoreTypeName and GetStoreTypeCode turn a chosen store type into
 * its final type name string and a numeric code.
 */
namespace Devart.Data.PostgreSql.Entity
{
  using System;
  using System.Xml;
  using System.Data.Metadata.Edm;
  using Devart.Common.Entity;
  using PrimitiveTypeKind = System.Data.Metadata.Edm.PrimitiveTypeKind;

  internal partial class PostgreSqlProviderServices : ProviderManifestBase
  {
    #region Constructors

    /// <summary>
    /// The base receives the settings object and the already filtered manifest; GetSettings later
    /// casts the stored settings back to PostgreSqlServerManifest.
    /// </summary>
    public PostgreSqlProviderServices(PostgreSqlServerManifest Settings)
      : base(Settings, GetProviderManifestXmlReader())
    {
    }

    #endregion

    private static XmlReader GetProviderManifestXmlReader()
    {
      // The resource is read through SpatialTypeManifestFilter, so the base never sees the
      // spatial_geometry and spatial_geography entries or functions whose names begin with ST_.
      XmlReader reader = OpenManifestResource("Devart.Data.PostgreSql.Entity.ProviderManifest.ProviderManifest.xml");
      SpatialTypeManifestFilter helper = new SpatialTypeManifestFilter();
      return helper.FilterManifest(reader);
    }

    #region Overrides

    protected override void SetManifestToken(XmlDocument Doc)
    {
      base.SetManifestToken(Doc);

      // Servers without SupportsVersion82 keep the defining queries exactly as the manifest
      // resource has them.
      if (!GetSettings().SupportsVersion82)
        return;

      // Assumes the document root is Schema with an EntityContainer child, and that every
      // EntitySet element has a Name attribute; other child nodes, such as comments, fail the
      // NodeType check and are passed over.
      XmlNode entityContainer = Doc["Schema"]["EntityContainer"];

      for (int i = entityContainer.ChildNodes.Count - 1; i >= 0; i--)
      {
        XmlNode entitySet = entityContainer.ChildNodes[i];
        if (entitySet.NodeType == XmlNodeType.Element && entitySet.Name == "EntitySet")
        {
          XmlAttribute name = entitySet.Attributes["Name"];
          // SForeignKeys is patched for every version-8.2 server. STableColumns is patched only
          // when SupportsVersion10 also holds, and its replacement text reads the is_identity
          // column.
          if (name.Value == "SForeignKeys")
            ProcessSForeignKeys(entitySet);
          else if (name.Value == "STableColumns" && GetSettings().SupportsVersion10)
            ProcessSTableColumns(entitySet);
        }
      }
    }

    private static void ProcessSForeignKeys(XmlNode EntitySetNode)
    {
      XmlNode definingQueryNode = EntitySetNode.FirstChild;
      // Expects the EntitySet's first child to be a DefiningQuery element whose own first child
      // holds the query text; any other shape throws InvalidOperationException.
      if (definingQueryNode == null || definingQueryNode.NodeType != XmlNodeType.Element || definingQueryNode.Name != "DefiningQuery")
        throw new InvalidOperationException("Unexpected SForeignKeys.");

      XmlNode textNode = definingQueryNode.FirstChild;
      if (textNode == null)
        throw new InvalidOperationException("Unexpected SForeignKeys.");

      string s = textNode.Value;
      // The join now matches the kc row by its position_in_unique_constraint rather than its
      // ordinal_position; if the original condition text is absent, Replace leaves the query
      // unchanged.
      s = s.Replace("kc.ordinal_position = fk.ordinal_position", "kc.position_in_unique_constraint = fk.ordinal_position");
      textNode.Value = s;
    }

    /// <summary>
    /// Replaces the IsIdentity and IsStoreGenerated column expressions in the STableColumns query
    /// with versions that also take is_identity into account.
    /// </summary>
    private static void ProcessSTableColumns(XmlNode node)
    {
      XmlNode definingQueryNode = node.FirstChild;
      if (definingQueryNode == null || definingQueryNode.NodeType != XmlNodeType.Element || definingQueryNode.Name != "DefiningQuery")
        throw new InvalidOperationException("Unexpected STableColumns.");

      XmlNode textNode = definingQueryNode.FirstChild;
      if (textNode == null)
        throw new InvalidOperationException("Unexpected STableColumns.");

      string s = textNode.Value;
      int pos = s.IndexOf("IsIdentity");
      if (pos < 0)
        throw new InvalidOperationException("Invalid STableColumns query.");
      // The span to replace runs from the last case before IsIdentity through the end of the
      // IsStoreGenerated alias and its comma. Each of the three markers is required, and a missing
      // one throws InvalidOperationException.
      int pos2 = s.LastIndexOf("case", pos);
      if (pos2 < 0)
        throw new InvalidOperationException("Invalid STableColumns query.");
      int pos3 = s.IndexOf("IsStoreGenerated\",", pos);
      if (pos3 < 0)
        throw new InvalidOperationException("Invalid STableColumns query.");
      // Worked example: case at 100, IsIdentity at 180 and IsStoreGenerated", at 400 give length
      // 418, since the marker is 18 characters long, so Remove deletes the 318 characters from
      // index 100 to 417.
      int length = pos3 + "IsStoreGenerated\",".Length;

      s = s.Remove(pos2, length - pos2);

      // Both replacement columns are true only for a NOT NULL column whose default starts with
      // nextval( or whose is_identity is YES; the text is inserted where the old span began.
      const string replacement =
@"case
         when is_nullable = 'NO' and (column_default like 'nextval(%' or is_identity = 'YES') then true
         else false
       end AS ""IsIdentity"",
       case
         when is_nullable = 'NO' and (column_default like 'nextval(%' or is_identity = 'YES') then true
         else false
       end as ""IsStoreGenerated"",";
      s = s.Insert(pos2, replacement);

      textNode.Value = s;
    }

    /// <summary>
    /// Maps a store type usage to an EDM type usage, matching the store type name after lowercasing
    /// it. A null argument throws ArgumentNullException, and a name missing from
    /// StoreTypeNameToEdmPrimitiveType, or one without a case below, throws the unsupported-type
    /// exception.
    /// </summary>
    public override TypeUsage GetEdmType(TypeUsage storeType)
    {
      if (storeType == null)
        throw new ArgumentNullException("storeType");

      string storeTypeName = storeType.EdmType.Name.ToLowerInvariant();

      PrimitiveType edmPrimitiveType;
      if (!StoreTypeNameToEdmPrimitiveType.TryGetValue(storeTypeName, out edmPrimitiveType))
        throw ProviderManifestBase.UnsupportedTypeException(storeTypeName);

      int maxLength = 0;
      bool fixedLength = false;
      bool isMaxLength = true;

      // Every case that breaks out of the switch sets the kind to String or Binary, so
      // DateTimeOffset is only a starting value; all other cases return directly.
      PrimitiveTypeKind primitiveTypeKind = PrimitiveTypeKind.DateTimeOffset;
      switch (storeTypeName)
      {
        case "boolean":
        case "int":
        case "bigint":
        case "double precision":
        case "real":
        case "float":
        case "smallint":
        case "byte":
        case "sbyte":
        case "uniqueidentifier":
          return TypeUsage.CreateDefaultTypeUsage(edmPrimitiveType);
        case "decimal":
        case "numeric":
        case "money":
          byte precision, scale;
          // Precision and scale are carried over only when both facets are present: numeric(10,2)
          // keeps 10 and 2, while a missing scale falls back to the default decimal usage.
          if (EntityUtil.TryGetPrecision(storeType, out precision)
            && EntityUtil.TryGetScale(storeType, out scale))
            return TypeUsage.CreateDecimalTypeUsage(edmPrimitiveType, precision, scale);
          else
            return TypeUsage.CreateDecimalTypeUsage(edmPrimitiveType);
        case "varchar":
        case "varbit":
        case "point":
        case "line":
        case "lseg":
        case "box":
        case "path":
        case "polygon":
        case "circle":
        case "cidr":
        case "inet":
        case "macaddr":
        case "macaddr8":
        case "enum":
        case "tsvector":
        case "tsquery":
        case "json":
        case "jsonb":
          primitiveTypeKind = PrimitiveTypeKind.String;
          // A missing MaxLength facet makes the usage unbounded. varchar(50) gives a
          // variable-length string of at most 50 characters, and char(10) below gives a
          // fixed-length string of 10.
          isMaxLength = !EntityUtil.TryGetMaxLength(storeType, out maxLength);
          fixedLength = false;
          break;
        case "char":
        case "bit":
          primitiveTypeKind = PrimitiveTypeKind.String;
          isMaxLength = !EntityUtil.TryGetMaxLength(storeType, out maxLength);
          fixedLength = true;
          break;
        case "text":
        case "citext":
          // text, citext and xml are always unbounded, whatever facets the store type carries.
          primitiveTypeKind = PrimitiveTypeKind.String;
          isMaxLength = true;
          fixedLength = false;
          break;
        case "xml":
          primitiveTypeKind = PrimitiveTypeKind.String;
          isMaxLength = true;
          fixedLength = false;
          break;
        case "bytea":
        case "geometry":
          primitiveTypeKind = PrimitiveTypeKind.Binary;
          isMaxLength = !EntityUtil.TryGetMaxLength(storeType, out maxLength);
          fixedLength = false;
          break;
        case "interval":
        case "time":
        case "timetz":
          // interval is mapped like time and timetz, to a time usage with no precision.
          return TypeUsage.CreateTimeTypeUsage(edmPrimitiveType, null);
        case "date":
          return TypeUsage.CreateDateTimeTypeUsage(edmPrimitiveType, null);
        case "timestamp":
        case "timestamptz":
          byte intProperty;
          // A precision facet, as in timestamp(3), is copied into the DateTime usage; without one,
          // the precision is left null.
          if (EntityUtil.TryGetPrecision(storeType, out intProperty))
          {
            return TypeUsage.CreateDateTimeTypeUsage(edmPrimitiveType, intProperty);
          }
          else
          {
            return TypeUsage.CreateDateTimeTypeUsage(edmPrimitiveType, null);
          }
        case "datetimeoffset":
          byte intProperty2;
          if (EntityUtil.TryGetPrecision(storeType, out intProperty2))
          {
            return TypeUsage.CreateDateTimeOffsetTypeUsage(edmPrimitiveType, intProperty2);
          }
          else
          {
            return TypeUsage.CreateDateTimeOffsetTypeUsage(edmPrimitiveType, null);
          }
        case "uuid":
          return TypeUsage.CreateDefaultTypeUsage(edmPrimitiveType);
        case "record":
        case "refcursor":
        case "returning record":
        case "returning refcursor":
          // Record and refcursor types, including the returning forms, all become a fixed-length
          // binary usage of length 1000.
          return TypeUsage.CreateBinaryTypeUsage(edmPrimitiveType, true, 1000);
        default:
          throw ProviderManifestBase.UnsupportedTypeException(storeTypeName);
      }

      // Only the String and Binary kinds reach this point; each chooses between an unbounded usage
      // and one limited to maxLength.
      if (primitiveTypeKind != PrimitiveTypeKind.Binary)
      {
        if (primitiveTypeKind == PrimitiveTypeKind.String)
        {
          if (isMaxLength)
            return TypeUsage.CreateStringTypeUsage(edmPrimitiveType, true, fixedLength);
          else
            return TypeUsage.CreateStringTypeUsage(edmPrimitiveType, true, fixedLength, maxLength);
        }
      }
      else
      {
        if (isMaxLength)
          return TypeUsage.CreateBinaryTypeUsage(edmPrimitiveType, fixedLength);
        else
          return TypeUsage.CreateBinaryTypeUsage(edmPrimitiveType, fixedLength, maxLength);
      }

      throw ProviderManifestBase.UnsupportedTypeException(storeTypeName);
    }

    /// <summary>
    /// Maps an EDM usage to a store usage according to the primitive kind passed in; kinds without
    /// a case throw the no-store-type exception.
    /// </summary>
    internal override TypeUsage ResolveStoreType(TypeUsage edmType, PrimitiveTypeKind storeType, string name)
    {
      ReadOnlyMetadataCollection<Facet> storeEq = edmType.Facets;
      switch (storeType)
      {
        case PrimitiveTypeKind.Binary: // bytea
          {
            return TypeUsage.CreateBinaryTypeUsage(StoreTypeNameToStorePrimitiveType["bytea"], false);
          }
        case PrimitiveTypeKind.Boolean: // boolean
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["boolean"]);
          }
        case PrimitiveTypeKind.Byte:
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["byte"]);
          }
        case PrimitiveTypeKind.SByte:
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["sbyte"]);
          }
        case PrimitiveTypeKind.DateTime: // timestamp
          {
            // A DateTime usage already in this provider's namespace keeps its own lowercased store
            // name, such as timestamptz or date; any other DateTime becomes timestamp.
            string key = "timestamp";
            if (edmType.EdmType.NamespaceName == NamespaceName)
              key = edmType.EdmType.Name.ToLowerInvariant();

            byte precision;
            if (EntityUtil.TryGetPrecision(edmType, out precision))
            {
              return TypeUsage.CreateDateTimeTypeUsage(StoreTypeNameToStorePrimitiveType[key], precision);
            }
            else
            {
              return TypeUsage.CreateDateTimeTypeUsage(StoreTypeNameToStorePrimitiveType[key], null);
            }
          }
        case PrimitiveTypeKind.DateTimeOffset:
          {
            byte precision;
            if (EntityUtil.TryGetPrecision(edmType, out precision))
            {
              return TypeUsage.CreateDateTimeOffsetTypeUsage(StoreTypeNameToStorePrimitiveType["datetimeoffset"], precision);
            }
            else
            {
              return TypeUsage.CreateDateTimeOffsetTypeUsage(StoreTypeNameToStorePrimitiveType["datetimeoffset"], null);
            }
          }
        case PrimitiveTypeKind.Time:
          // Time usages always map to time, with no precision carried over.
          return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["time"]);
        case PrimitiveTypeKind.Decimal:  // decimal
          {
            byte precision;
            byte scale;

            if (EntityUtil.TryGetPrecision(edmType, out precision) && EntityUtil.TryGetScale(edmType, out scale))
            {
              // Precision 19 with scale 2 is treated as money, which gets the decimal usage
              // without facets; other values give decimal with that precision and scale.
              if (precision == 19 && scale == 2)  // money
                return TypeUsage.CreateDecimalTypeUsage(StoreTypeNameToStorePrimitiveType["money"]);

              return TypeUsage.CreateDecimalTypeUsage(StoreTypeNameToStorePrimitiveType["decimal"], precision, scale);
            }
            else
            {
              // Without both facets the usage is decimal(0,0), which BuildStoreTypeName writes as
              // plain decimal.
              return TypeUsage.CreateDecimalTypeUsage(StoreTypeNameToStorePrimitiveType["decimal"], 0, 0);
            }
          }
        case PrimitiveTypeKind.Double:
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["double precision"]);
          }
        case PrimitiveTypeKind.Single: // real
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["real"]);
          }
        case PrimitiveTypeKind.Guid: // uuid
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["uuid"]);
          }
        case PrimitiveTypeKind.Int16: // smallint
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["smallint"]);
          }
        case PrimitiveTypeKind.Int32: // int
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["int"]);
          }
        case PrimitiveTypeKind.Int64: // bigint
          {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["bigint"]);
          }
        case PrimitiveTypeKind.String:
          {
            string edmTypeName = null;
            // Only a string type from this provider's namespace passes its own name on, so
            // TranslateStringType can keep a provider choice such as char.
            if (edmType.EdmType.NamespaceName == NamespaceName)
              edmTypeName = edmType.EdmType.Name;
            return this.TranslateStringType(edmType, storeEq, edmTypeName);
          }
        default:
          throw ProviderManifestBase.NoStoreTypeException(edmType, storeType);
      }
    }

    /// <summary>
    /// Compared with an EDM type's NamespaceName to tell this provider's store types apart from
    /// other types.
    /// </summary>
    public override string NamespaceName
    {
      get
      {
        return "Devart.Data.PostgreSql";
      }
    }

    protected override string BuildStoreTypeName(TypeUsage edmType, bool isIdentity, string storeTypeName)
    {
      PrimitiveType primitiveType = (PrimitiveType)edmType.EdmType;
      PrimitiveTypeKind primitiveTypeKind = primitiveType.PrimitiveTypeKind;
      string primitiveTypeName = primitiveType.Name;
      string typeName = base.BuildStoreTypeName(edmType, isIdentity, storeTypeName);

      // For date and time-stamp kinds, a non-empty storeTypeName is used as given. Otherwise
      // timestamp, timestamptz and datetimeoffset are spelled out with their time zone clause, and
      // any other base name falls back to the primitive type's name.
      if (primitiveTypeKind == PrimitiveTypeKind.DateTime || primitiveTypeKind == PrimitiveTypeKind.DateTimeOffset)
      {
        string fullName;
        string baseName = null;
        string zoneSuffix = null;

        if (!string.IsNullOrEmpty(storeTypeName))
        {
          fullName = storeTypeName;
        }
        else
        {
          switch (typeName)
          {
            case "timestamp":
              fullName = "timestamp without time zone";
              baseName = "timestamp";
              zoneSuffix = "without time zone";
              break;
            case "timestamptz":
            case "datetimeoffset":
              fullName = "timestamp with time zone";
              baseName = "timestamp";
              zoneSuffix = "with time zone";
              break;
            default:
              fullName = primitiveTypeName;
              break;
          }
        }

        // Precision defaults to 6 and comes from the Precision facet only when that facet is not
        // constant and has a value. At 6 no precision is written, so timestamp stays timestamp
        // without time zone, while timestamptz with precision 3 becomes timestamp(3) with time
        // zone.
        byte precision = 6;
        Facet precisionFacet;
        if (edmType.Facets.TryGetValue(FacetNames.PrecisionFacet, false, out precisionFacet) && precisionFacet != null
          && !precisionFacet.Description.IsConstant && precisionFacet.Value != null)
          precision = (byte)precisionFacet.Value;

        if (precision != 6)
        {
          if (baseName != null && zoneSuffix != null)
            return baseName + "(" + precision.ToString() + ") " + zoneSuffix;
          // When there is no separate base name and zone clause, the precision is appended to the
          // end of the full name.
          return fullName + "(" + precision.ToString() + ")";
        }

        return fullName;
      }

      // For other kinds, time types are spelled out, identity int and bigint become serial and
      // bigserial, and byte and sbyte become smallint. A length is dropped from text and bytea,
      // decimal(0,0) becomes decimal, and anything else keeps the base name.
      switch (typeName)
      {
        case "time":
          return "time without time zone";
        case "timetz":
          return "time with time zone";
        case "timestamp":
          return "timestamp without time zone";
        case "timestamptz":
        case "datetimeoffset":
          return "timestamp with time zone";
        case "int":
          if (isIdentity)
            return "serial";
          return typeName;
        case "bigint":
          if (isIdentity)
            return "bigserial";
          return typeName;
        case "byte":
        case "sbyte":
          return "smallint";
        default:
          if (typeName.StartsWith("text("))
            return "text";
          if (typeName.StartsWith("bytea("))
            return "bytea";
          if (typeName == "decimal(0,0)")
            return "decimal";
          return typeName;
      }
    }

    internal override int GetStoreTypeCode(string storeTypeName)
    {
      // Maps a store type name to a numeric type code; unknown names throw
      // InvalidOperationException.
      switch (storeTypeName)
      {
        case "smallint":
          return 21;
        // Aliases share a code: serial with int, bigserial with bigint, byte and sbyte with
        // smallint, citext with text, and datetimeoffset with timestamptz.
        case "int":
        case "serial":
          return 23;
        case "bigint":
        case "bigserial":
          return 20;
        case "double precision":
          return 701;
        case "real":
          return 700;
        case "decimal":
        case "numeric":
        case "float":
          return 1700;
        case "money":
          return 790;
        case "char":
          return 1042;
        case "varchar":
          return 1043;
        case "bit":
          return 1560;
        case "varbit":
          return 1562;
        case "text":
        case "citext":
          return 25;
        case "xml":
          return 142;
        case "bytea":
          return 17;
        case "timestamp":
          return 1114;
        case "timestamptz":
          return 1184;
        case "datetimeoffset":
          return 1184;
        case "date":
          return 1082;
        case "time":
          return 1083;
        case "timetz":
          return 1266;
        case "interval":
          return 1186;
        case "boolean":
          return 16;
        case "uuid":
          return 2950;
        // A group of types gets code 0: enum, uniqueidentifier, the text-search types, the spatial
        // and geometry types, and record.
        case "enum":
        case "uniqueidentifier":
          return 0;
        case "point":
          return 600;
        case "line":
          return 628;
        case "lseg":
          return 601;
        case "box":
          return 603;
        case "path":
          return 602;
        case "polygon":
          return 604;
        case "circle":
          return 718;
        case "cidr":
          return 650;
        case "inet":
          return 869;
        case "macaddr":
          return 829;
        case "macaddr8":
          return 774;
        case "tsvector":
        case "tsquery":
          return 0;
        case "spatial_geometry":
        case "spatial_geography":
        case "geometry":
          return 0;
        case "byte":
        case "sbyte":
          return 21;
        // json, jsonb, refcursor and the two returning forms use codes from 4001 to 4005;
        // PgSqlParameterBuilder compares a function's Size with 4003, the refcursor code.
        case "json":
          return 4004;
        case "jsonb":
          return 4005;
        case "record":
          return 0;
        case "refcursor":
          return 4003;
        case "returning record":
          return 4002;
        case "returning refcursor":
          return 4001;
        default:
          throw new InvalidOperationException(string.Format("Unexpected store type '{0}'.", storeTypeName));
      }
    }

    #endregion

    private TypeUsage TranslateStringType(TypeUsage edmType, ReadOnlyMetadataCollection<Facet> facets, string storeTypeName)
    {
      // Picks the store string type from the MaxLength and FixedLength facets; an unbounded or
      // missing max length counts as int.MaxValue.
      int maxLength = int.MaxValue;
      Facet maxLengthFacet = facets[FacetNames.MaxLengthFacet];
      if (!maxLengthFacet.IsUnbounded && maxLengthFacet.Value != null)
        maxLength = (int)maxLengthFacet.Value;

      bool fixedLength = facets[StorageFacetNames.FixedLengthFacet].Value != null && (bool)facets[StorageFacetNames.FixedLengthFacet].Value;

      TypeUsage result;
      // Above 4000 the result is unbounded with code 25, the text code. A type from another
      // namespace becomes tsquery or tsvector when its max length equals that type's marker
      // length, and text otherwise; a provider type keeps its own name unless it has none.
      if (maxLength > 4000)
      {
        if (edmType.EdmType.NamespaceName != NamespaceName)
        {
          if (maxLength == TsQueryMaxLength)
            storeTypeName = "tsquery";
          else if (maxLength == TsVectorMaxLength)
            storeTypeName = "tsvector";
          else
            storeTypeName = "text";
        }

        if (string.IsNullOrEmpty(storeTypeName))
          storeTypeName = "text";

        result = CreateStringType(storeTypeName, true, false, null, 25);
      }
      else if (fixedLength || storeTypeName == "char")
      {
        // At 4000 or less, a fixed length or the name char gives char with code 1042, and anything
        // else gives varchar with code 1043, so MaxLength 100 without FixedLength yields a varchar
        // of 100.
        result = CreateStringType("char", true, true, maxLength, 1042);
      }
      else
      {
        result = CreateStringType("varchar", true, false, maxLength, 1043);
      }

      return result;
    }

    internal PostgreSqlServerManifest GetSettings()
    {
      return (PostgreSqlServerManifest)GetStorage();
    }

    /// <summary>
    /// Drops spatial types and ST_ functions from the manifest. FilterElement skips a node whose
    /// attribute value is spatial_geometry or spatial_geography, and FilterFunction skips a
    /// function whose attribute value starts with ST_, compared case-sensitively.
    /// </summary>
    private class SpatialTypeManifestFilter : ProviderManifestBase.ManifestFilter
    {
      public SpatialTypeManifestFilter()
      {
      }

      protected override void FilterElement(XmlNode node, XmlAttribute attribute, ref bool skip)
      {
        if (attribute.Value == "spatial_geometry" || attribute.Value == "spatial_geography")
          skip = true;
      }

      protected override void FilterFunction(XmlAttribute attribute, ref bool skip)
      {
        if (attribute.Value.StartsWith("ST_"))
          skip = true;
      }
    }
  }
}
