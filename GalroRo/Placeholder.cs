namespace GalroRo { internal static class BuildPlaceholder { } }
