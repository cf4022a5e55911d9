/*
 * Appends SQL text to a caller's StringBuilder through an invariant-culture StringWriter.
 * Indentation is applied lazily: WriteLine only marks a line start, and the next non-empty Write
 * prefixes two spaces per level. For example, at level 3 the prefix is six spaces, and a blank
 * line gets none.
 */
using System;
using System.IO;
using System.Text;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Writes SQL text into a StringBuilder; a new line starts with two spaces per indent level.
  /// </summary>
  internal class IndentedSqlWriter : IDisposable
  {
    private StringWriter writer;
    private int indentLevel;
    /// <summary>
    /// Starts false, so the very first Write gets no indent even when the level is above zero.
    /// </summary>
    private bool atLineStart;

    public IndentedSqlWriter(StringBuilder builder)
    {
      writer = new StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture);
    }

    public int GetIndentLevel()
    {
      return indentLevel;
    }

    public void SetIndentLevel(int value)
    {
      indentLevel = value;
    }

    public void Write(string text)
    {
      // Empty text returns before the indent is written, so the indent waits for real text.
      if (string.IsNullOrEmpty(text))
        return;
      if (atLineStart)
      {
        if (indentLevel > 0)
          writer.Write(new string(' ', 2 * indentLevel));
        atLineStart = false;
      }
      writer.Write(text);
    }

    public void WriteLine()
    {
      // Always CR LF, whatever the platform's newline is.
      writer.Write("\r\n");
      atLineStart = true;
    }

    public override string ToString()
    {
      // Returns the whole builder's text, including anything it already held before this writer
      // was created.
      return writer.ToString();
    }

    public void Dispose()
    {
      writer.Dispose();
    }
  }
}
