// Stand-in for the AdvancedInspector editor extension's attributes: they only mark fields for the inspector.
using System;

namespace AdvancedInspector {
  public enum HelpType { Info, Error }
  public enum InspectorLevel { Basic, Advanced }

  public class AdvancedInspectorAttribute : Attribute {
    public AdvancedInspectorAttribute(bool inspectDefaultItems) { }
  }

  [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
  public class HelpAttribute : Attribute {
    public HelpAttribute(HelpType type, string message) { }
  }

  public class GroupAttribute : Attribute {
    public GroupAttribute(string name) { }
  }

  public class InspectAttribute : Attribute {
    public InspectAttribute() { }
    public InspectAttribute(string condition) { }
    public InspectAttribute(InspectorLevel level) { }
  }

  public class ReadOnlyAttribute : Attribute { }
  public class CollectionAttribute : Attribute { public bool AlwaysExpanded { get; set; } }
  public class ExpandableAttribute : Attribute { public bool AlwaysExpanded { get; set; } }

  public class DisplayAsParentAttribute : Attribute {
    public DisplayAsParentAttribute(bool displayAsParent = true) { }
  }
}
