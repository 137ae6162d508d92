// The story bubble item control names the bubble's side TipItemPerfabType; it is the dialog model's StoryPerfabType.
global using TipItemPerfabType = StoryPerfabType;
