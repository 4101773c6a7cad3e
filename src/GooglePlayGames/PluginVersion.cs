namespace GooglePlayGames
{
    /// <summary>
    /// Holds the version numbers for the plugin.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// The version of the C# and CPP plugin.  This version is used
        /// to prevent mismatches between the C# scripts, the C++ DLLs,
        /// and the Android Java libraries.
        /// </summary>
        public const string VersionKeyCPP = "00911"; // what CPP & Java use (VERSION)

        /// <summary>
        /// The version of the C# and Unity5 assets.  This version is used
        /// to determine compatibility with downloaded packages.
        /// </summary>
        public const string VersionKeyU5 = "00915"; // what Unity5 uses (VERSION)

        /// Used to specify a particular version which is a .9.27 client but has a different
        /// constant (like the PlayServicesVersion).
        public const string VersionKey27Patch = "00927a";

        /// Version of the patch which fixes the jar resolution.
        public const string VersionKeyJarResolver = "00928";

        /// Version of the patch which removes content resolver.
        public const string VersionKeyNativeCRM = "00930";

        /// Version number for binary linking.  This is a monotonically increasing value.
        /// If a VersionInt is >= this number, the plugin supports binary linking.
        public const int VersionInt = 2354;

        /// <summary>
        /// The version of the plugin which is displayed in the inspector.
        /// This version is modified in accordance with semver.org.
        /// </summary>
        public const string VersionString = "0.9.32";

        /// <summary>
        /// The combined version for compatibility.
        /// </summary>
        public const string VersionKey = "00932";

        /// <summary>
        /// These are kept as numbers for numeric comparison. The keys above are strings, and their
        /// leading zeros must stay as written.
        /// </summary>
        public const int MinGmsCoreVersionCode = 8487000;
        /// <summary>
        /// The trailing plus means this version or any later one, not an exact version.
        /// </summary>
        public const string PlayServicesVersionConstraint = "8.4+";
    }
}
