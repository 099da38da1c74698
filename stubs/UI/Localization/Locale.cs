// Stand-in for UnityEngine.Localization.Locale (Localization package): a language, known by its code.
namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code { get; private set; }

        public LocaleIdentifier(string code)
        {
            Code = code;
        }

        public override string ToString()
        {
            return Code ?? "";
        }
    }

    public class Locale
    {
        public LocaleIdentifier Identifier { get; private set; }

        public string LocaleName { get; set; }

        public static Locale CreateLocale(string code)
        {
            // The name is the bare code here, while the package names a locale from its culture.
            return new Locale { Identifier = new LocaleIdentifier(code), LocaleName = code };
        }

        public override string ToString()
        {
            return LocaleName;
        }
    }
}
