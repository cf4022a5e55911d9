/*
 * A named entry that groups member entries in order and in a lookup by original name. It also
 * keeps separate key and related member lists, which start empty and can be replaced, and a
 * completeness flag that callers set.
 */
using System;
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  internal class EntityMemberGroup : NameEntry
  {
    private List<NameEntry> keyMembers;
    private List<NameEntry> members;
    private List<NameEntry> relatedMembers;
    private bool isComplete;
    private Dictionary<string, NameEntry> membersByName;

    public EntityMemberGroup(string name, DbExpression expression, List<NameEntry> entries)
      : base(name, expression)
    {
      keyMembers = new List<NameEntry>();
      members = new List<NameEntry>();
      relatedMembers = new List<NameEntry>();
      // Current-culture, case-insensitive keys, so "Id" and "ID" share one slot.
      membersByName = new Dictionary<string, NameEntry>(StringComparer.CurrentCultureIgnoreCase);

      foreach (NameEntry entry in entries)
      {
        // With duplicate names the later entry wins in the lookup, while both stay in the member
        // list.
        membersByName[entry.OriginalName] = entry;
        GetMembers().Add(entry);
      }
    }

    internal List<NameEntry> GetKeyMembers()
    {
      return keyMembers;
    }

    internal void SetKeyMembers(List<NameEntry> value)
    {
      keyMembers = value;
    }

    internal List<NameEntry> GetMembers()
    {
      return members;
    }

    internal List<NameEntry> GetRelatedMembers()
    {
      return relatedMembers;
    }

    internal void SetRelatedMembers(List<NameEntry> value)
    {
      relatedMembers = value;
    }

    internal bool GetIsComplete()
    {
      return isComplete;
    }

    internal void SetIsComplete(bool value)
    {
      isComplete = value;
    }

    internal Dictionary<string, NameEntry> GetMembersByName()
    {
      return membersByName;
    }
  }
}
