/*
 * Two groups of helpers live here: extension and factory methods over query expression nodes
 * (stripping casts, reading constants and parameter names, building simple comparisons), and
 * provider settings that can be changed from code or from an XML configuration section. The
 * code-facing settings classes hold almost no state of their own; each property reads and writes a
 * shared object returned by a ProviderRegistry accessor or by PgSqlEntityProviderConfig.Instance.
 * Most ConfigurationElement subclasses mirror those settings in two steps. Their constructors copy
 * the current runtime values into the element, and PostDeserialize, which System.Configuration
 * calls after an element has been read, copies the element's values back. Loading the section
 * therefore overwrites the shared settings that code-facing objects such as
 * PgSqlEntityProviderDmlConfig expose.
 */
using System;
using System.Data;
using System.Linq;

using Devart.Common;
using Devart.Common.Entity;
using Devart.Data.PostgreSql;
using Devart.Data.PostgreSql.Entity;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Only Unwrap, UnwrapCasts and IsSimpleOperand look through casts. The Try... methods and
  /// AsParameterReference test the node exactly as it is given.
  /// </summary>
  internal static class ExpressionExtensions
  {
    /// <summary>
    /// Returns the innermost operand under any number of cast layers. Null stays null, and a node
    /// that is not a cast comes back unchanged. For Cast(Cast(p)), the loop sees a cast and the
    /// recursive call peels both layers and returns p. The loop then stops because p is not a cast.
    /// </summary>
    public static DbExpression UnwrapCasts(this DbExpression expression)
    {
      while (expression != null && expression.IsKind(DbExpressionKind.Cast))
      {
        DbCastExpression cast;
        if ((cast = (object)expression as DbCastExpression) != null) {
          // The recursive call already removes nested casts from the operand. The while condition
          // re-checks whatever comes back.
          expression = UnwrapCasts(cast.Operand());
        }
      }
      return expression;
    }
    /// <summary>
    /// Gives the same result as UnwrapCasts. Only cast nodes are removed.
    /// </summary>
    public static DbExpression Unwrap(this DbExpression expression)
    {
      return UnwrapCasts(expression);
    }

    /// <summary>
    /// True when the node, with its casts removed, is a constant, a parameter reference, a property
    /// or a property alias. For example, a parameter wrapped in a cast to int counts as simple
    /// because it unwraps to the parameter reference.
    /// </summary>
    public static bool IsSimpleOperand(this DbExpression expression)
    {
      return Unwrap(expression).IsAnyKind(new DbExpressionKind[] { DbExpressionKind.Constant, DbExpressionKind.ParameterReference, DbExpressionKind.Property, DbExpressionKind.PropertyAlias });
    }

    /// <summary>
    /// Succeeds only when the node itself is a ConstantExpression. A constant wrapped in a cast
    /// returns false, so call Unwrap first where casts may appear.
    /// </summary>
    public static bool TryGetConstantValue(this DbExpression expression, out object value)
    {
      ConstantExpression constant;
      if ((constant = (object)expression as ConstantExpression) != null) {
        value = constant.Value;
        return true;
      }
      value = null;
      return false;
    }

    /// <summary>
    /// Both checks must pass. The constant's declared primitive type must be Boolean, and its boxed
    /// value must really be a bool. An Int32 constant holding 1 returns false, as does a
    /// Boolean-typed constant whose value is not a bool. In both cases value is left false.
    /// </summary>
    public static bool TryGetBoolean(this DbExpression expression, out bool value)
    {
      value = false;
      ConstantExpression constant;
      if ((constant = (object)expression as ConstantExpression) != null) {
        if (constant.PrimitiveType() != PrimitiveTypeKind.Boolean || !(constant.Value is bool))
          return false;
        value = (bool) constant.Value;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Uses the same two checks as TryGetBoolean, for strings: the declared type must be String and
    /// the value must be a string. On any failure value stays null.
    /// </summary>
    public static bool TryGetString(this DbExpression expression, out string value)
    {
      value = null;
      ConstantExpression constant;
      if ((constant = (object)expression as ConstantExpression) != null) {
        if (constant.PrimitiveType() != PrimitiveTypeKind.String || !(constant.Value is string))
          return false;
        value = (string) constant.Value;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Reports a name only when the node is itself a ParameterReferenceExpression, without looking
    /// through casts. Any other node gives false and a null name.
    /// </summary>
    public static bool TryGetParameterName(this DbExpression expression, out string parameterName)
    {
      ParameterReferenceExpression parameter;
      if ((parameter = (object)expression as ParameterReferenceExpression) != null) {
        parameterName = parameter.ParameterName;
        return true;
      }
      parameterName = null;
      return false;
    }

    /// <summary>
    /// Returns the node typed as TypeFacetBase when it is one, and null otherwise. A null input
    /// returns null before the type test.
    /// </summary>
    public static TypeFacetBase AsParameterReference(this DbExpression expression)
    {
      if (expression == null)
        return null;
      TypeFacetBase result;
      if ((result = (object)expression as TypeFacetBase) != null)
        return result;
      return null;
    }
  }

  /// <summary>
  /// Factory shortcuts for predicate nodes. They include constant true and false conditions written
  /// as integer comparisons instead of boolean literals.
  /// </summary>
  internal static class ExpressionBuilder
  {
    /// <summary>
    /// DbIsNullExpression is the logical negation node (NOT); IsNullExpression is the IS NULL test.
    /// </summary>
    public static DbIsNullExpression CreateNot(DbExpression operand)
    {
      return new DbIsNullExpression(operand);
    }

    public static IsNullExpression CreateIsNull(DbExpression operand)
    {
      return new IsNullExpression(operand);
    }

    public static ComparisonExpression CreateEqual(DbExpression left, DbExpression right)
    {
      return new ComparisonExpression(DbExpressionKind.Equals, left, right);
    }

    public static ComparisonExpression CreateNotEqual(DbExpression left, DbExpression right)
    {
      return new ComparisonExpression(DbExpressionKind.NotEquals, left, right);
    }

    public static AndExpression CreateAnd(DbExpression left, DbExpression right)
    {
      return new AndExpression(left, right);
    }

    public static DbOrExpression CreateOr(DbExpression left, DbExpression right)
    {
      return new DbOrExpression(left, right);
    }

    /// <summary>
    /// Forwards all four arguments unchanged to ConstantExpression.Create. The true and false
    /// builders below pass 0 as the size.
    /// </summary>
    public static ConstantExpression CreateConstant(object value, PrimitiveTypeKind kind, int size, Type type)
    {
      return ConstantExpression.Create(value, kind, size, type);
    }

    /// <summary>
    /// Builds 1 = 1, which holds for every row, so it can stand where a condition is required but
    /// nothing should be filtered. Each side gets its own constant node, so the tree shares no node
    /// between the two operands.
    /// </summary>
    public static DbExpression CreateTrueCondition()
    {
      return CreateEqual(CreateConstant(1, PrimitiveTypeKind.Int32, 0, typeof(int)), CreateConstant(1, PrimitiveTypeKind.Int32, 0, typeof(int)));
    }

    /// <summary>
    /// Builds 0 = 1, which never holds, so a query filtered by it returns no rows.
    /// </summary>
    public static DbExpression CreateFalseCondition()
    {
      return CreateEqual(CreateConstant(0, PrimitiveTypeKind.Int32, 0, typeof(int)), CreateConstant(1, PrimitiveTypeKind.Int32, 0, typeof(int)));
    }
  }

  internal static class PrimitiveTypeKindExtensions
  {
    /// <summary>
    /// True for exactly five kinds: Int16, Int32, Int64, Byte and SByte. Every other kind gives
    /// false.
    /// </summary>
    public static bool IsIntegerType(this PrimitiveTypeKind kind)
    {
      return kind == PrimitiveTypeKind.Int32 || kind == PrimitiveTypeKind.Int64 || kind == PrimitiveTypeKind.Int16 || kind == PrimitiveTypeKind.Byte || kind == PrimitiveTypeKind.SByte;
    }

    /// <summary>
    /// Returns false for every kind, so no caller can treat a value as never null just because of
    /// its primitive kind.
    /// </summary>
    public static bool IsNeverNull(this PrimitiveTypeKind kind)
    {
      return false;
    }
  }
}

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// The lowercase constants are PostgreSQL JSON function names. The four CamelCase constants use a
  /// different naming form, and they sit alongside them in All.
  /// </summary>
  internal static class JsonFunctionNames
  {
    internal const string ToJsonFunction = "to_json";
    internal const string ToJsonbFunction = "to_jsonb";
    internal const string JsonBuildArrayFunction = "json_build_array";
    internal const string JsonbBuildArrayFunction = "jsonb_build_array";
    internal const string JsonGetArrayElementFunction = "JsonGetArrayElement";
    internal const string JsonGetArrayElementAsTextFunction = "JsonGetArrayElementAsText";
    internal const string JsonGetObjectFieldFunction = "JsonGetObjectField";
    internal const string JsonGetObjectFieldAsTextFunction = "JsonGetObjectFieldAsText";
    /// <summary>
    /// All lists 21 names. It holds the eight constants above, plus json_object, json_array_length,
    /// json_typeof, json_strip_nulls, json_extract_path and json_extract_path_text, each with its
    /// jsonb form. It also holds jsonb_pretty, which has no json form in this list.
    /// </summary>
    public static string[] All = new string[] {"JsonGetArrayElement",
"JsonGetArrayElementAsText",
"JsonGetObjectField",
"JsonGetObjectFieldAsText",
"to_json",
"to_jsonb",
"json_object",
"jsonb_object",
"json_build_array",
"jsonb_build_array",
"json_array_length",
"jsonb_array_length",
"json_typeof",
"jsonb_typeof",
"json_strip_nulls",
"jsonb_strip_nulls",
"jsonb_pretty",
"json_extract_path",
"jsonb_extract_path",
"json_extract_path_text",
"jsonb_extract_path_text"
    };
  }
}

namespace Devart.Common.Entity
{
  /// <summary>
  /// Base for the code-facing settings objects. Each override only calls the Object member it
  /// replaces, so the attributes hide those members from editor member lists without changing
  /// behaviour.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public abstract class DbEntityProviderConfig
  {
    protected DbEntityProviderConfig()
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override bool Equals(object obj)
    {
      return base.Equals(obj);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override string ToString()
    {
      return base.ToString();
    }

    /// <summary>
    /// This new GetType hides Object.GetType only when called through a reference typed as
    /// DbEntityProviderConfig or a subclass. It returns the same runtime type either way.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    new public Type GetType()
    {
      return base.GetType();
    }
  }
}

namespace Devart.Data.PostgreSql.Entity.Configuration
{
  /// <summary>
  /// Tablespace has no backing field. Every get and set goes to the object returned by
  /// ProviderRegistry.MetadataProvider().b(), so all instances see one value.
  /// PgSqlEntityProviderTableConfigurationElement writes that value when configuration is loaded.
  /// </summary>
  public class PgSqlEntityProviderTableConfig : Devart.Common.Entity.DbEntityProviderConfig
  {

    internal PgSqlEntityProviderTableConfig()
    {
    }

    /// <summary>
    /// Gets or sets the value used in the TABLESPACE clause in a CREATE TABLE statement
    /// </summary>
    public string Tablespace
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.MetadataProvider().b().GetValue();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.MetadataProvider().b().SetValue(value);
      }
    }
  }

  /// <summary>
  /// Both flags are stored in the GenerationFlags object that MetadataProvider().c() returns.
  /// Enabled uses its QuoteIdentifiers get/set pair and IndexCreation uses its IncludeSchemaName
  /// pair. EntityProviderForeignKeyConfigurationElement uses the same pairing when loading, so if
  /// either mapping changes, both classes must change together.
  /// </summary>
  public class PgSqlEntityProviderForeignKeyConfig : Devart.Common.Entity.DbEntityProviderConfig
  {

    internal PgSqlEntityProviderForeignKeyConfig()
    {
    }

    /// <summary>
    /// Gets or sets whether foreign key constraints should be present in case consistency.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.MetadataProvider().c().GetQuoteIdentifiers();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.MetadataProvider().c().SetQuoteIdentifiers(value);
      }
    }

    /// <summary>
    /// Gets or sets whether to create database index in case foreign key creation.
    /// </summary>
    public bool IndexCreation
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.MetadataProvider().c().GetIncludeSchemaName();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.MetadataProvider().c().SetIncludeSchemaName(value);
      }
    }
  }
}

namespace Devart.Common.Entity
{
  /// <summary>
  /// Mutable holder for one string with no validation. GetValue returns null until SetValue has
  /// been called.
  /// </summary>
  class StringSetting
  {
    string value;


    internal StringSetting()
    {
    }

    public string GetValue()
    {
      return this.value;
    }

    public void SetValue(string value)
    {
      this.value = value;
    }
  }
}

namespace Devart.Data.PostgreSql.Entity.Configuration
{
  /// <summary>
  /// Groups the Schema, Table and ForeignKey elements under the element name DatabaseScript. It has
  /// no copy logic of its own; each child element pushes its values into the runtime settings in
  /// its own PostDeserialize.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderDatabaseScriptConfigurationSection : System.Configuration.ConfigurationElement
  {
    private PgSqlEntityProviderDatabaseScriptConfigurationSection()
    {
    }

    [System.Configuration.ConfigurationProperty("Schema")]
    public PgSqlEntityProviderSchemaConfigurationElement Schema
    {
      get
      {
        return (PgSqlEntityProviderSchemaConfigurationElement)base["Schema"];
      }
      set
      {
        base["Schema"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("Table")]
    public PgSqlEntityProviderTableConfigurationElement Table
    {
      get
      {
        return (PgSqlEntityProviderTableConfigurationElement)base["Table"];
      }
      set
      {
        base["Table"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("ForeignKey")]
    public Devart.Common.Entity.EntityProviderForeignKeyConfigurationElement ForeignKey
    {
      get
      {
        return (Devart.Common.Entity.EntityProviderForeignKeyConfigurationElement)base["ForeignKey"];
      }
      set
      {
        base["ForeignKey"] = value;
      }
    }
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderSchemaConfigurationElement : Devart.Common.Entity.EntityProviderSchemaConfigurationElement
  {

    /// <summary>
    /// Construction runs base-first. EntityProviderCommonSchemaConfigurationElement copies
    /// DeleteDatabaseBehaviour in before this constructor copies AuthorizationUsername.
    /// </summary>
    public PgSqlEntityProviderSchemaConfigurationElement() : base()
    {
      // The cast requires the schema settings object to implement IAuthorizedConfiguration; if it
      // does not, building this element throws InvalidCastException.
      CopyFromConfig((IAuthorizedConfiguration)PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema, this);
    }

    protected override void PostDeserialize()
    {
      base.PostDeserialize();
      // base.PostDeserialize reaches EntityProviderCommonSchemaConfigurationElement, which pushes
      // DeleteDatabaseBehaviour before AuthorizationUsername is pushed here. Extensions is not
      // copied in this method; its collection copies itself in its own PostDeserialize.
      CopyToConfig(this, (IAuthorizedConfiguration)PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema);
    }

    private static void CopyToConfig(PgSqlEntityProviderSchemaConfigurationElement element, IAuthorizedConfiguration config)
    {
      config.AuthorizationUsername = element.AuthorizationUsername;
    }

    private static void CopyFromConfig(IAuthorizedConfiguration config, PgSqlEntityProviderSchemaConfigurationElement element)
    {
      element.AuthorizationUsername = config.AuthorizationUsername;
    }
    [System.Configuration.ConfigurationProperty("AuthorizationUsername")]
    public string AuthorizationUsername
    {
      get
      {
        return (string)base["AuthorizationUsername"];
      }
      set
      {
        base["AuthorizationUsername"] = value;
      }
    }

    /// <summary>
    /// Extensions is a keyed collection of extension names, kept in step with
    /// DatabaseScript.Schema.Extensions by the collection type itself.
    /// </summary>
    [System.Configuration.ConfigurationProperty("Extensions")]
    public PgSqlEntityProviderSchemaGrantsConfigurationElementCollection Extensions
    {
      get
      {
        return (PgSqlEntityProviderSchemaGrantsConfigurationElementCollection)base["Extensions"];
      }
      set
      {
        base["Extensions"] = value;
      }
    }
  }

  /// <summary>
  /// Only Tablespace is mirrored. The target object's Tablespace setter in turn writes into the
  /// store from ProviderRegistry.MetadataProvider().b().
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderTableConfigurationElement : System.Configuration.ConfigurationElement
  {
    public PgSqlEntityProviderTableConfigurationElement()
    {
      CopyFromConfig(PgSqlEntityProviderConfig.Instance.DatabaseScript.Table, this);
    }

    protected override void PostDeserialize()
    {
      base.PostDeserialize();
      // Trace for an XML value ts1: element.Tablespace becomes ts1, then config.Tablespace is set,
      // then MetadataProvider().b().SetValue receives ts1.
      CopyToConfig(this, PgSqlEntityProviderConfig.Instance.DatabaseScript.Table);
    }

    private static void CopyToConfig(PgSqlEntityProviderTableConfigurationElement element, PgSqlEntityProviderTableConfig config)
    {
      config.Tablespace = element.Tablespace;
    }

    private static void CopyFromConfig(PgSqlEntityProviderTableConfig config, PgSqlEntityProviderTableConfigurationElement element)
    {
      element.Tablespace = config.Tablespace;
    }
    [System.Configuration.ConfigurationProperty("Tablespace")]
    public string Tablespace
    {
      get
      {
        return (string)base["Tablespace"];
      }
      set
      {
        base["Tablespace"] = value;
      }
    }
  }
}

namespace Devart.Common.Entity
{
  /// <summary>
  /// Skips PgSqlEntityProviderForeignKeyConfig and works on the GenerationFlags object directly.
  /// Both paths change the same two flags.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class EntityProviderForeignKeyConfigurationElement : System.Configuration.ConfigurationElement
  {

    public EntityProviderForeignKeyConfigurationElement()
    {
      CopyFromConfig(ProviderRegistry.MetadataProvider().c(), this);
    }

    protected override void PostDeserialize()
    {
      CopyToConfig(this, ProviderRegistry.MetadataProvider().c());
    }

    /// <summary>
    /// Each element value goes to its own flag, so the two setter calls do not affect each other
    /// and their order does not change the result.
    /// </summary>
    private static void CopyToConfig(EntityProviderForeignKeyConfigurationElement element, GenerationFlags config)
    {
      config.SetQuoteIdentifiers(element.Enabled);
      config.SetIncludeSchemaName(element.IndexCreation);
    }

    private static void CopyFromConfig(GenerationFlags config, EntityProviderForeignKeyConfigurationElement element)
    {
      element.Enabled = config.GetQuoteIdentifiers();
      element.IndexCreation = config.GetIncludeSchemaName();
    }

    [System.Configuration.ConfigurationProperty("Enabled")]
    public bool Enabled
    {
      get
      {
        return (bool)base["Enabled"];
      }
      set
      {
        base["Enabled"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("IndexCreation")]
    public bool IndexCreation
    {
      get
      {
        return (bool)base["IndexCreation"];
      }
      set
      {
        base["IndexCreation"] = value;
      }
    }
  }

  /// <summary>
  /// Re-exposes the inherited DeleteDatabaseBehaviour with a ConfigurationProperty attribute,
  /// because the base property has none. Both properties use the key DeleteDatabaseBehaviour, so
  /// the value the base class copies in and out is the same one this attribute binds to the XML.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class EntityProviderSchemaConfigurationElement : Devart.Common.Entity.EntityProviderCommonSchemaConfigurationElement
  {

    public EntityProviderSchemaConfigurationElement() : base()
    {
    }

    [System.Configuration.ConfigurationProperty("DeleteDatabaseBehaviour")]
    new public Devart.Common.Entity.DeleteDatabaseBehaviour DeleteDatabaseBehaviour
    {
      get
      {
        return base.DeleteDatabaseBehaviour;
      }
      set
      {
        base.DeleteDatabaseBehaviour = value;
      }
    }
  }

  /// <summary>
  /// Keeps DeleteDatabaseBehaviour in sync with the DeleteOptions object from
  /// MetadataProvider().a(). Because constructors run base-first, this copy-in happens before any
  /// derived element copies its own values.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public abstract class EntityProviderCommonSchemaConfigurationElement : System.Configuration.ConfigurationElement
  {
    public EntityProviderCommonSchemaConfigurationElement()
    {
      CopyFromConfig(ProviderRegistry.MetadataProvider().a(), this);
    }

    protected override void PostDeserialize()
    {
      CopyToConfig(this, ProviderRegistry.MetadataProvider().a());
    }

    private static void CopyToConfig(EntityProviderCommonSchemaConfigurationElement element, DeleteOptions config)
    {
      config.SetBehaviour(element.DeleteDatabaseBehaviour);
    }

    private static void CopyFromConfig(DeleteOptions config, EntityProviderCommonSchemaConfigurationElement element)
    {
      element.DeleteDatabaseBehaviour = config.GetBehaviour();
    }
    public Devart.Common.Entity.DeleteDatabaseBehaviour DeleteDatabaseBehaviour
    {
      get
      {
        return (Devart.Common.Entity.DeleteDatabaseBehaviour)base["DeleteDatabaseBehaviour"];
      }
      set
      {
        base["DeleteDatabaseBehaviour"] = value;
      }
    }
  }
}

namespace Devart.Data.PostgreSql.Entity.Configuration
{
  /// <summary>
  /// A map collection keyed by extension name (see GetElementKey). In the XML, child elements named
  /// Add, Remove and Clear edit its contents.
  /// </summary>
  [System.Configuration.ConfigurationCollection(typeof(Devart.Data.PostgreSql.Entity.Configuration.PgSqlEntityProviderSchemaExtensionConfigurationElement), AddItemName = "Add", RemoveItemName = "Remove", ClearItemsName = "Clear", CollectionType = System.Configuration.ConfigurationElementCollectionType.AddRemoveClearMap)]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderSchemaGrantsConfigurationElementCollection : System.Configuration.ConfigurationElementCollection
  {

    /// <summary>
    /// Seeds the collection from the runtime extension list before any XML is read, so the seeded
    /// names are already present when Add, Remove and Clear entries are applied.
    /// </summary>
    public PgSqlEntityProviderSchemaGrantsConfigurationElementCollection()
    {
      foreach (string extension in PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema.Extensions)
      {
        this.AddExtension(extension);
      }
    }

    /// <summary>
    /// When IsModified reports no change, the runtime list keeps its old contents. Otherwise the
    /// list is cleared and refilled in this collection's enumeration order. For example, elements a
    /// and b leave the list holding exactly a and b, whatever it held before.
    /// </summary>
    protected override void PostDeserialize()
    {
      if (!base.IsModified())
        return;
      PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema.Extensions.Clear();
      foreach (PgSqlEntityProviderSchemaExtensionConfigurationElement configurationElement in this)
        PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema.Extensions.Add(configurationElement.Extension);
    }

    /// <summary>
    /// Called by the configuration reader for each Add entry. It uses the parameterless
    /// constructor, and the Extension attribute then fills in the new element.
    /// </summary>
    protected override System.Configuration.ConfigurationElement CreateNewElement()
    {
      return new PgSqlEntityProviderSchemaExtensionConfigurationElement();
    }

    /// <summary>
    /// The extension name is the key, so Remove entries match existing items by that name.
    /// </summary>
    protected override object GetElementKey(System.Configuration.ConfigurationElement element)
    {
      return ((PgSqlEntityProviderSchemaExtensionConfigurationElement)element).Extension;
    }

    /// <summary>
    /// Uses BaseAdd directly because it runs from the constructor, while the collection is being
    /// seeded.
    /// </summary>
    private void AddExtension(string extension)
    {
      base.BaseAdd(new PgSqlEntityProviderSchemaExtensionConfigurationElement(extension));
    }
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderSchemaExtensionConfigurationElement : System.Configuration.ConfigurationElement
  {

    public PgSqlEntityProviderSchemaExtensionConfigurationElement() : base()
    {
    }

    /// <summary>
    /// Used when seeding from the runtime list; it sets the key property straight away.
    /// </summary>
    public PgSqlEntityProviderSchemaExtensionConfigurationElement(string @extension) : base()
    {
      this.Extension = @extension;
    }

    [System.Configuration.ConfigurationProperty("Extension")]
    public string Extension
    {
      get
      {
        return (string)base["Extension"];
      }
      set
      {
        base["Extension"] = value;
      }
    }
  }

  /// <summary>
  /// Formatting switches stored in the object from ProviderRegistry.ConnectionProvider(). Getters
  /// and setters use different method letters; ExtraSpaces, for example, reads b() but writes
  /// c(bool). EntityProviderSqlFormattingConfigurationSection uses the same pairs when loading.
  /// </summary>
  public class PgSqlEntityProviderSqlFormattingConfig
  {

    internal PgSqlEntityProviderSqlFormattingConfig()
    {
    }

    /// <summary>
    /// Gets or sets whether extra spaces are added to the generated SQL.
    /// </summary>
    public bool ExtraSpaces
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.ConnectionProvider().b();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.ConnectionProvider().c(value);
      }
    }

    /// <summary>
    /// Gets or sets whether keywords and secondary clauses are placed on new lines.
    /// </summary>
    public bool MultilineStatements
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.ConnectionProvider().a();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.ConnectionProvider().b(value);
      }
    }

    /// <summary>
    /// Gets or sets whether query spans multiple lines and clause is indented with one tab if it should be.
    /// </summary>
    public bool Indenting
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.ConnectionProvider().c();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.ConnectionProvider().d(value);
      }
    }

    /// <summary>
    /// Gets or sets whether query spans multiple lines and clause is indented with one tab if it should be.
    /// </summary>
    [System.Obsolete("Use 'Indenting' option.")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool Identation
    {
      // Obsolete alias. Reads and writes go through Indenting, so both names always report the
      // same value.
      get
      {
        return Indenting;
      }
      set
      {
        Indenting = value;
      }
    }

    /// <summary>
    /// Gets or sets whether list elements are placed on new lines
    /// </summary>
    public bool ColumnListStacking
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.ConnectionProvider().d();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.ConnectionProvider().e(value);
      }
    }

    /// <summary>
    /// Enable and Disable act on the same shared formatting object that the properties above read
    /// and write.
    /// </summary>
    public void Enable()
    {
      Devart.Common.Entity.ProviderRegistry.ConnectionProvider().s();
    }

    public void Disable()
    {
      Devart.Common.Entity.ProviderRegistry.ConnectionProvider().t();
    }
  }

  /// <summary>
  /// Statement-generation switches stored in the object from ProviderRegistry.TypeProvider(). Only
  /// the BatchUpdates wrapper is held in a field; every other property goes to that shared object.
  /// </summary>
  public class PgSqlEntityProviderDmlConfig
  {
    PgSqlEntityProviderBatchUpdateConfig batchUpdates;

    /// <summary>
    /// BatchUpdates is created once here and its setter is private, so callers always get the same
    /// wrapper, which stores nothing itself.
    /// </summary>
    internal PgSqlEntityProviderDmlConfig()
    {
      this.BatchUpdates = new Devart.Data.PostgreSql.Entity.Configuration.PgSqlEntityProviderBatchUpdateConfig();
    }
    /// <summary>
    /// Gets or sets whether parameter values should be placed to the queries as literals
    /// </summary>
    public bool ParametersAsLiterals
    {
      // Reads e() but writes c(bool). The no-argument c() is the getter for ReuseParameters, so
      // these members are told apart only by their parameters.
      get
      {
        return Devart.Common.Entity.ProviderRegistry.TypeProvider().e();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.TypeProvider().c(value);
      }
    }

    /// <summary>
    /// Specifies default behaviour for <c>Nullable</c> properties equal to <c>null</c> during an insert operation
    /// </summary>
    public InsertNullBehaviour InsertNullBehaviour
    {
      // If the two InsertNullBehaviour types are distinct enums, these casts convert by underlying
      // numeric value, so the two enums must keep matching numbers.
      get
      {
        return (InsertNullBehaviour)Devart.Common.Entity.ProviderRegistry.TypeProvider().b();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.TypeProvider().a((Devart.Common.Entity.InsertNullBehaviour)value);
      }
    }

    /// <summary>
    /// Specifies whether parameter objects are reused.
    /// </summary>
    public bool ReuseParameters
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.TypeProvider().c();
      }
      // a(bool) sets ReuseParameters, a(InsertNullBehaviour) sets InsertNullBehaviour, and a()
      // with no argument returns the batch settings. If an argument's type changes, the call goes
      // to a different member.
      set
      {
        Devart.Common.Entity.ProviderRegistry.TypeProvider().a(value);
      }
    }

    /// <summary>
    /// Gets batch update options
    /// </summary>
    public PgSqlEntityProviderBatchUpdateConfig BatchUpdates
    {
      get{return batchUpdates;}
      private set{batchUpdates = value;}
    }

    /// <summary>
    /// Gets or sets whether empty updates have to be included into generated query or executed separately
    /// </summary>
    public bool EmptyUpdates
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.TypeProvider().d();
      }
      // b(bool) writes EmptyUpdates, while b() with no argument reads InsertNullBehaviour.
      set
      {
        Devart.Common.Entity.ProviderRegistry.TypeProvider().b(value);
      }
    }
  }

  /// <summary>
  /// Each flag uses the same letter for getting and setting on the FeatureFlagsInstance() object, a
  /// through d in declaration order.
  /// </summary>
  public class PgSqlEntityProviderWorkaroundConfig
  {

    internal PgSqlEntityProviderWorkaroundConfig()
    {
    }

    /// <summary>
    /// Gets or sets whether schema name is ignored if included in the SQL generated by Entity Framework
    /// </summary>
    public bool IgnoreSchemaName
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.FeatureFlagsInstance().a();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.FeatureFlagsInstance().a(value);
      }
    }

    /// <summary>
    /// Gets or sets whether 'dbo' schema name is ignored if included in the SQL generated by Entity Framework
    /// </summary>
    public bool IgnoreDboSchemaName
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.FeatureFlagsInstance().b();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.FeatureFlagsInstance().b(value);
      }
    }

    /// <summary>
    /// Gets or sets whether database object and column names are quoted in queries created by dotConnect for PostgreSQL.
    /// </summary>
    public bool DisableQuoting
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.FeatureFlagsInstance().c();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.FeatureFlagsInstance().c(value);
      }
    }

    /// <summary>
    /// Gets or sets whether dotConnect for PostgreSQL returns defined in invariant ProviderManifest  string from CreateSqlGenerator method of ProviderServices.
    /// </summary>
    public bool UseInvariantProviderManifestToken
    {
      get 
	  {
        return Devart.Common.Entity.ProviderRegistry.FeatureFlagsInstance().d();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.FeatureFlagsInstance().d(value);
      }
    }
  }

  /// <summary>
  /// Options are stored in the ExpressionProvider() object, each with matching get and set letters
  /// from a to d. PgSqlEntityProviderCodeFirstConfigurationSection copies only
  /// TruncateLongDefaultNames from XML.
  /// </summary>
  public class PgSqlEntityProviderCodeFirstConfig : Devart.Common.Entity.DbEntityProviderConfig
  {

    internal PgSqlEntityProviderCodeFirstConfig()
    {
    }

    /// <summary>
    /// Used for backward compatibility with old Code-First Migrations projects (migrations created and applied with 5.xx versions of dotConnect for PostgreSQL). Do not use this configuration option with new projects.
    /// </summary>
    [System.Obsolete("Use DisableIndexQuoting for backward compatibility with old Code-First Migrations projects (migrations created and applied with 5.xx versions of dotConnect for PostgreSQL). Do not use this configuration option with new projects.")]
    public bool DisableIndexQuoting
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.ExpressionProvider().a();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.ExpressionProvider().a(value);
      }
    }

    /// <summary>
    /// Should use a syntax without schema name for default index and foreign key names.
    /// </summary>
    public bool RemoveSchemaFromDefaultConstraintName
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.ExpressionProvider().b();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.ExpressionProvider().b(value);
      }
    }

    /// <summary>
    /// Specifies unique of default index  names.
    /// </summary>
    public bool AddTableNameInDefaultIndexName
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.ExpressionProvider().c();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.ExpressionProvider().c(value);
      }
    }

    /// <summary>
    /// Gets or sets whether long default constraint names are truncated.
    /// </summary>
    public bool TruncateLongDefaultNames
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.ExpressionProvider().d();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.ExpressionProvider().d(value);
      }
    }
  }

  /// <summary>
  /// Root section declaring the child element names. For most children, the element's own
  /// constructor and PostDeserialize move values to and from the shared runtime settings. The xmlns
  /// attribute comes from EntityProviderConfigurationSection.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderConfigurationSection : Devart.Common.Entity.EntityProviderConfigurationSection
  {

    private PgSqlEntityProviderConfigurationSection() : base()
    {
    }

    [System.Configuration.ConfigurationProperty("SqlFormatting")]
    public Devart.Common.Entity.EntityProviderSqlFormattingConfigurationSection SqlFormatting
    {
      get
      {
        return (Devart.Common.Entity.EntityProviderSqlFormattingConfigurationSection)base["SqlFormatting"];
      }
      set
      {
        base["SqlFormatting"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("QueryOptions")]
    public PgSqlEntityProviderQueryConfigurationSection QueryOptions
    {
      get
      {
        return (PgSqlEntityProviderQueryConfigurationSection)base["QueryOptions"];
      }
      set
      {
        base["QueryOptions"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("DmlOptions")]
    public PgSqlEntityProviderDmlConfigurationSection DmlOptions
    {
      get
      {
        return (PgSqlEntityProviderDmlConfigurationSection)base["DmlOptions"];
      }
      set
      {
        base["DmlOptions"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("CodeFirstOptions")]
    public PgSqlEntityProviderCodeFirstConfigurationSection CodeFirstOptions
    {
      get
      {
        return (PgSqlEntityProviderCodeFirstConfigurationSection)base["CodeFirstOptions"];
      }
      set
      {
        base["CodeFirstOptions"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("Workarounds")]
    public Devart.Common.Entity.EntityProviderWorkaroundConfigurationSection Workarounds
    {
      get
      {
        return (Devart.Common.Entity.EntityProviderWorkaroundConfigurationSection)base["Workarounds"];
      }
      set
      {
        base["Workarounds"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("DatabaseScript")]
    public PgSqlEntityProviderDatabaseScriptConfigurationSection DatabaseScript
    {
      get
      {
        return (PgSqlEntityProviderDatabaseScriptConfigurationSection)base["DatabaseScript"];
      }
      set
      {
        base["DatabaseScript"] = value;
      }
    }
  }

  /// <summary>
  /// Batch options live in the object returned by TypeProvider().a(). Enabled and BatchSize both
  /// write through an a(...) overload, which the compiler picks by argument type: bool for Enabled
  /// and int for BatchSize.
  /// </summary>
  public class PgSqlEntityProviderBatchUpdateConfig
  {

    internal PgSqlEntityProviderBatchUpdateConfig()
    {
    }

    /// <summary>
    /// Gets or sets whether automatic batch updates of entities are enabled
    /// </summary>
    public bool Enabled
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.TypeProvider().a().a();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.TypeProvider().a().a(value);
      }
    }

    /// <summary>
    /// Gets or sets batch size used for automatic batch updates of entities
    /// </summary>
    public int BatchSize
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.TypeProvider().a().b();
      }
      set
      {
        // The int overload is chosen here only because value is an int. A bool argument would bind
        // to a(bool) and change Enabled instead.
        Devart.Common.Entity.ProviderRegistry.TypeProvider().a().a(value);
      }
    }

    /// <summary>
    /// Gets or sets whether batch updates should process data asynchronously
    /// </summary>
    public bool AsynchronousBatch
    {
      get
      {
        return Devart.Common.Entity.ProviderRegistry.TypeProvider().a().c();
      }
      set
      {
        Devart.Common.Entity.ProviderRegistry.TypeProvider().a().b(value);
      }
    }
  }
}

namespace Devart.Common.Entity
{
  /// <summary>
  /// Abstract base of the root section. It contributes only the xmlns attribute, stored under the
  /// key xmlns.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public abstract class EntityProviderConfigurationSection : System.Configuration.ConfigurationSection
  {
    protected EntityProviderConfigurationSection()
    {
    }

    [System.Configuration.ConfigurationProperty("xmlns")]
    public string Xmlns
    {
      get
      {
        return (string)base["xmlns"];
      }
      set
      {
        base["xmlns"] = value;
      }
    }
  }

  /// <summary>
  /// Loads the four formatting switches into the object from ProviderRegistry.ConnectionProvider().
  /// That is the same object PgSqlEntityProviderSqlFormattingConfig reads and writes, so values
  /// loaded here are what that class reports.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class EntityProviderSqlFormattingConfigurationSection : System.Configuration.ConfigurationElement
  {

    public EntityProviderSqlFormattingConfigurationSection()
    {
      CopyFromConfig(ProviderRegistry.ConnectionProvider(), this);
    }

    protected override void PostDeserialize()
    {
      CopyToConfig(this, ProviderRegistry.ConnectionProvider());
    }

    /// <summary>
    /// Letter pairs: ColumnListStacking is written by e and read by d, ExtraSpaces by c and b,
    /// Indenting by d and c, and MultilineStatements by b and a. A setter for one switch shares its
    /// letter with the getter of another, so a swapped letter changes the wrong switch.
    /// </summary>
    private static void CopyToConfig(EntityProviderSqlFormattingConfigurationSection element, SqlFormattingSettings config)
    {
      config.e(element.ColumnListStacking);
      config.c(element.ExtraSpaces);
      config.d(element.Indenting);
      config.b(element.MultilineStatements);
    }

    private static void CopyFromConfig(SqlFormattingSettings config, EntityProviderSqlFormattingConfigurationSection element)
    {
      element.ColumnListStacking = config.d();
      element.ExtraSpaces = config.b();
      element.Indenting = config.c();
      element.MultilineStatements = config.a();
    }

    [System.Configuration.ConfigurationProperty("ExtraSpaces")]
    public bool ExtraSpaces
    {
      get
      {
        return (bool)base["ExtraSpaces"];
      }
      set
      {
        base["ExtraSpaces"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("MultilineStatements")]
    public bool MultilineStatements
    {
      get
      {
        return (bool)base["MultilineStatements"];
      }
      set
      {
        base["MultilineStatements"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("Indenting")]
    public bool Indenting
    {
      get
      {
        return (bool)base["Indenting"];
      }
      set
      {
        base["Indenting"] = value;
      }
    }

    /// <summary>
    /// The code property forwards to Indenting. Declaring the attribute keeps the spelling
    /// Identation a recognized attribute name.
    /// </summary>
    [System.Configuration.ConfigurationProperty("Identation")]
    [System.Obsolete("Use 'Indenting' option.")]
    public bool Identation
    {
      get
      {
        return Indenting;
      }
      set
      {
        Indenting = value;
      }
    }

    [System.Configuration.ConfigurationProperty("ColumnListStacking")]
    public bool ColumnListStacking
    {
      get
      {
        return (bool)base["ColumnListStacking"];
      }
      set
      {
        base["ColumnListStacking"] = value;
      }
    }
  }
}

namespace Devart.Data.PostgreSql.Entity.Configuration
{
  /// <summary>
  /// Mirrors three query options of PgSqlEntityProviderConfig.Instance.QueryOptions. The base
  /// constructor and base.PostDeserialize run before this class's copies in each direction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderQueryConfigurationSection : Devart.Common.Entity.EntityProviderCaseInsensitiveQueryConfigurationSection
  {

    public PgSqlEntityProviderQueryConfigurationSection()
    {
      CopyFromConfig(PgSqlEntityProviderConfig.Instance.QueryOptions, this);
    }

    protected override void PostDeserialize()
    {
      base.PostDeserialize();
      CopyToConfig(this, PgSqlEntityProviderConfig.Instance.QueryOptions);
    }

    private static void CopyToConfig(PgSqlEntityProviderQueryConfigurationSection element, PgSqlEntityProviderQueryConfig config)
    {
      config.CaseInsensitiveComparison = element.CaseInsensitiveComparison;
      config.NewGuidGenerationMethod = element.NewGuidGenerationMethod;
      config.OrderByNullBehavior = element.OrderByNullBehavior;
    }

    private static void CopyFromConfig(PgSqlEntityProviderQueryConfig config, PgSqlEntityProviderQueryConfigurationSection element)
    {
      element.CaseInsensitiveComparison = config.CaseInsensitiveComparison;
      element.NewGuidGenerationMethod = config.NewGuidGenerationMethod;
      element.OrderByNullBehavior = config.OrderByNullBehavior;
    }

    [System.Configuration.ConfigurationProperty("CaseInsensitiveComparison")]
    public bool CaseInsensitiveComparison
    {
      get
      {
        return (bool)base["CaseInsensitiveComparison"];
      }
      set
      {
        base["CaseInsensitiveComparison"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("NewGuidGenerationMethod")]
    public Devart.Data.PostgreSql.Entity.Configuration.NewGuidGenerationMethod NewGuidGenerationMethod
    {
      get
      {
        return (Devart.Data.PostgreSql.Entity.Configuration.NewGuidGenerationMethod)base["NewGuidGenerationMethod"];
      }
      set
      {
        base["NewGuidGenerationMethod"] = value;
      }
    }

    [System.Configuration.ConfigurationProperty("OrderByNullBehavior")]
    public Devart.Data.PostgreSql.Entity.Configuration.OrderByNullBehavior OrderByNullBehavior
    {
      get
      {
        return (Devart.Data.PostgreSql.Entity.Configuration.OrderByNullBehavior)base["OrderByNullBehavior"];
      }
      set
      {
        base["OrderByNullBehavior"] = value;
      }
    }
  }

  /// <summary>
  /// Only redeclares BatchUpdates with a new type using new and binds it to the key BatchUpdates.
  /// No copy logic is added here.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderDmlConfigurationSection : Devart.Common.Entity.EntityProviderDmlConfigurationSection
  {

    public PgSqlEntityProviderDmlConfigurationSection() : base()
    {
    }

    [System.Configuration.ConfigurationProperty("BatchUpdates")]
    new public Devart.Common.Entity.EntityProviderCommonBatchUpdateConfigurationSection BatchUpdates
    {
      get
      {
        return (Devart.Common.Entity.EntityProviderCommonBatchUpdateConfigurationSection)base["BatchUpdates"];
      }
      set
      {
        base["BatchUpdates"] = value;
      }
    }
  }

  /// <summary>
  /// Copies only TruncateLongDefaultNames between the XML and
  /// PgSqlEntityProviderConfig.Instance.CodeFirstOptions.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PgSqlEntityProviderCodeFirstConfigurationSection : Devart.Common.Entity.EntityProviderCodeFirstConfigurationSection
  {

    public PgSqlEntityProviderCodeFirstConfigurationSection() : base()
    {
      CopyFromConfig(PgSqlEntityProviderConfig.Instance.CodeFirstOptions, this);
    }

    protected override void PostDeserialize()
    {
      base.PostDeserialize();
      // Runs after base.PostDeserialize. The value then passes through the CodeFirstOptions setter
      // into ExpressionProvider().d(bool), so XML true ends up as d(true).
      CopyToConfig(this, PgSqlEntityProviderConfig.Instance.CodeFirstOptions);
    }

    private static void CopyToConfig(PgSqlEntityProviderCodeFirstConfigurationSection element, PgSqlEntityProviderCodeFirstConfig config)
    {
      config.TruncateLongDefaultNames = element.TruncateLongDefaultNames;
    }

    private static void CopyFromConfig(PgSqlEntityProviderCodeFirstConfig config, PgSqlEntityProviderCodeFirstConfigurationSection element)
    {
      element.TruncateLongDefaultNames = config.TruncateLongDefaultNames;
    }
    [System.Configuration.ConfigurationProperty("TruncateLongDefaultNames")]
    public bool TruncateLongDefaultNames
    {
      get
      {
        return (bool)base["TruncateLongDefaultNames"];
      }
      set
      {
        base["TruncateLongDefaultNames"] = value;
      }
    }
  }
}
