// UI_Quest, UI_QuestItem and UI_SellSkill name namespace DB, and the enum files name
// SampleClassLibrary; nothing in either is used, so each holds only this marker.
namespace DB { internal static class NamespaceMarker { } }
namespace SampleClassLibrary { internal static class NamespaceMarker { } }
