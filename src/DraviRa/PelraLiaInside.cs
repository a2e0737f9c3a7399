/*
 * The static build settings that PelraLia copies when it is constructed: the free Android build,
 * with no "pro" payment and nothing unlocked. The values are fixed here and nothing changes them.
 */
namespace DraviRa
{
    public static class PelraLiaInside
    {
        public static readonly string bundle = "com.example.mahjong";
        public static readonly string innerID = "android";
        public static readonly string platform = "android";
        public static readonly string[] language = { "English" };
        public static readonly string payment = "free";
        public static readonly bool unlock = false;
        public static readonly bool hasBanner = true;
        public static readonly string build_type = "release";

        public static readonly bool _loaded = true;
    }
}
