/*
 * Holds the settings objects read when commands are generated and run, the command-tree types that
 * describe what is built, and a detector for the hosting process. CommandOptions carries an
 * ExecutionSettings instance, the NULL-insert and identifier options and a BatchSettings instance,
 * all given defaults at construction. HostDetector classifies the current process by its
 * lowercased name and caches the result in a static field. FunctionCommandTree pairs a function's
 * parameters with an optional body expression.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Devart.Common.Entity
{ 
  /// <summary>
  /// Defaults: Enabled is false from the base, identifiers are unquoted, generated keys are
  /// returned and nulls are inserted as nulls.
  /// </summary>
  internal class CommandOptions : OptionsBase
  {
    private ExecutionSettings commandSettings;
    private InsertNullBehaviour nullInsertMode;
    private bool quoteIdentifiers;
    private bool returnGeneratedKeys;

    public CommandOptions()
    {
      // Created once here; the setter is private, so callers change these settings in place
      // through this instance.
      CommandSettings = new ExecutionSettings();
      QuoteIdentifiers = false;
      ReturnGeneratedKeys = true;
      NullInsertMode = InsertNullBehaviour.InsertNull;
    }

    public ExecutionSettings CommandSettings
    {
      get { return commandSettings; }
      private set { commandSettings = value; }
    }

    public InsertNullBehaviour NullInsertMode
    {
      get { return nullInsertMode; }
      set { nullInsertMode = value; }
    }

    public bool QuoteIdentifiers
    {
      get { return quoteIdentifiers; }
      set { quoteIdentifiers = value; }
    }

    public bool ReturnGeneratedKeys
    {
      get { return returnGeneratedKeys; }
      set { returnGeneratedKeys = value; }
    }

    // The DmlOptions of the configuration: each option is read by one method and set by another.
    private BatchSettings batchSettings = new BatchSettings();
    private bool reuseParameters;
    private bool emptyUpdates;
    private bool parametersAsLiterals;

    public BatchSettings a() { return batchSettings; }
    /// <summary>
    /// a(InsertNullBehaviour) and b() both go through NullInsertMode, so they share state with the
    /// public property.
    /// </summary>
    public void a(InsertNullBehaviour value) { NullInsertMode = value; }
    public void a(bool value) { reuseParameters = value; }
    public InsertNullBehaviour b() { return NullInsertMode; }
    public void b(bool value) { emptyUpdates = value; }
    public bool c() { return reuseParameters; }
    public void c(bool value) { parametersAsLiterals = value; }
    public bool d() { return emptyUpdates; }
    public bool e() { return parametersAsLiterals; }

    /// <summary>
    /// Read-only view of the field that a(bool) writes; false until it is set.
    /// </summary>
    public bool ReuseParameters
    {
      get { return reuseParameters; }
    }

    /// <summary>
    /// Returns this same object, so any change made through the result changes these options.
    /// </summary>
    public CommandOptions Config()
    {
      return this;
    }

    /// <summary>
    /// Data-change commands are written when they are built, not when they run.
    /// </summary>
    public bool UsePlaceholderCommands()
    {
      return false;
    }
  }

  /// <summary>
  /// Batch update settings: enabled, batch size, asynchronous execution.
  /// </summary>
  internal class BatchSettings
  {
    private bool enabled;
    /// <summary>
    /// Batch size starts at 30, and enabled and asynchronous start false. a(bool) sets enabled
    /// while a(int) sets the size, so the argument's type decides which field changes.
    /// </summary>
    private int batchSize = 30;
    private bool asynchronous;

    public bool a() { return enabled; }
    public void a(bool value) { enabled = value; }
    public void a(int value) { batchSize = value; }
    public int b() { return batchSize; }
    public void b(bool value) { asynchronous = value; }
    public bool c() { return asynchronous; }
  }

  /// <summary>
  /// Base class for different options
  /// </summary>
  internal abstract class OptionsBase
  {
    private bool enabled;

    public OptionsBase()
    {
      // Every options object starts disabled.
      Enabled = false;
    }

    public bool Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }
  }

  internal abstract class CommandTreeBase
  {
    protected CommandTreeBase()
    {
    }

    public abstract DbCommandTreeKind Kind();

    public virtual bool IsFunction
    {
      // A tree reports that it is not a function unless a subclass overrides this.
      get { return false; }
    }
  }

  internal static class HostDetector
  {
    /// <summary>
    /// Cached result; Current runs Detect while the field still equals NotDetected.
    /// </summary>
    private static RuntimeKind current;

    public static RuntimeKind Current
    {
      get
      {
        // Detection runs lazily on first read and takes no lock, so simultaneous first reads may
        // each run it.
        if (current == RuntimeKind.NotDetected)
          Detect();
        return current;
      }
    }

    private static void Detect()
    {
      string processName = null;
      try
      {
        processName = GetProcessName();
      }
      catch (Exception)
      {
        // Any failure while reading the process info stores Unknown, so later reads return it
        // without retrying.
        current = RuntimeKind.Unknown;
        return;
      }
      // Names arrive lowercased; each listed name maps to the design-time, EdmGen or migrations
      // kind, and any other name counts as Runtime.
      switch (processName)
      {
        case "devenv":
        case "entitydeveloper":
        case "entitydeveloper.vshost":
          current = RuntimeKind.DesignTime;
          return;
        case "edmgen":
        case "edmgen2":
          current = RuntimeKind.EdmGen;
          return;
        case "migrate":
        case "ef6":
          current = RuntimeKind.Migrations;
          return;
      }
      current = RuntimeKind.Runtime;
    }

    private static string GetProcessName()
    {
      Process process = Process.GetCurrentProcess();
      string name = process.ProcessName;
      // When the process name is empty, the main module's file name without its extension is used;
      // both paths lowercase with the invariant culture, so the matching above ignores case.
      if (string.IsNullOrEmpty(name))
        name = Path.GetFileNameWithoutExtension(process.MainModule.FileName).ToLowerInvariant();
      else
        name = name.ToLowerInvariant();
      return name;
    }
  }

  internal class ExecutionSettings
  {
    private bool trackChanges;
    private int commandTimeout;
    private bool useBatching;
    private bool logStatements;
    private bool enableCache;

    /// <summary>
    /// Defaults: timeout 30 and cache on; change tracking, batching and statement logging off.
    /// </summary>
    public ExecutionSettings()
    {
      TrackChanges = false;
      CommandTimeout = 30;
      UseBatching = false;
      LogStatements = false;
      EnableCache = true;
    }

    public bool TrackChanges
    {
      get { return trackChanges; }
      set { trackChanges = value; }
    }

    public int CommandTimeout
    {
      get { return commandTimeout; }
      set { commandTimeout = value; }
    }

    public bool UseBatching
    {
      get { return useBatching; }
      set { useBatching = value; }
    }

    public bool LogStatements
    {
      get { return logStatements; }
      set { logStatements = value; }
    }

    public bool EnableCache
    {
      get { return enableCache; }
      set { enableCache = value; }
    }
  }

  internal partial class FunctionCommandTree : CommandTreeBase
  {
    private DbExpression definition;

    internal FunctionCommandTree(FunctionDescriptor parameters, DbExpression definition)
    {
      Parameters = parameters;
      Definition = definition;
    }

    public FunctionDescriptor Parameters
    {
      get { return this.parameters; }
      set { this.parameters = value; }
    }

    public DbExpression Definition
    {
      get { return definition; }
      set { definition = value; }
    }

    public override DbCommandTreeKind Kind()
    {
      return DbCommandTreeKind.Function;
    }

    public override bool IsFunction
    {
      // A function tree with no body expression is not treated as a function, although Kind still
      // reports Function.
      get { return Definition != null; }
    }
  }
}
