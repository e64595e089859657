// Stand-in for the theme library (com.quavanex.catjdialog.theme): CATTheme, a theme read from a plain data file (sections [Color], [Font], [Integer], [Skin], [Filter] of key=value lines).
using System.Collections.Generic;
using SkiaSharp;

namespace com.quavanex.catjdialog.theme
{
    public class CATTheme
    {
        /** The setting that names the session's theme. */
        public const string THEME_SETTING = "CATDialogTheme";

        private readonly string _name;
        private readonly CATIImageCollection _images;
        private readonly Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>();
        // Parsed values, one object a key: the back end caches per font object.
        private readonly Dictionary<string, object> _parsed = new Dictionary<string, object>();

        /**
         * Reads the theme file iFile; images named by skins and getImage come from iImages,
         * under "resources/graphic/".
         */
        public CATTheme(string iName, java.io.File iFile, CATIImageCollection iImages)
        {
            _name = iName;
            _images = iImages;
            if (iFile == null) throw new System.IO.FileNotFoundException("theme '" + iName + "' has no data file");
            Dictionary<string, string> section = null;
            foreach (string raw in System.IO.File.ReadAllLines(iFile.getPath()))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                if (line[0] == '[')
                {
                    string name = line.Trim('[', ']');
                    if (!_sections.TryGetValue(name, out section)) _sections[name] = section = new Dictionary<string, string>();
                    continue;
                }
                int eq = line.IndexOf('=');
                if (section == null || eq < 0) throw new System.FormatException("theme '" + iName + "': bad line '" + raw + "'");
                section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        public static string getThemeName(CATDialog iDialog) { return getThemeName(iDialog.getSession()); }

        public static string getThemeName(com.quavanex.catjsystem.CATSession iSession)
        {
            string name = iSession.getEnv().getValue(THEME_SETTING, null);
            if (name == null) throw new KeyNotFoundException("setting " + THEME_SETTING + " names no theme");
            return name;
        }

        /** Fails when no font can be loaded (or SkiaSharp itself cannot be). */
        public static void checkInitializable()
        {
            using (SKFont font = new SKFont(SKTypeface.Default, 12))
                if (font.MeasureText("M") <= 0) throw new System.InvalidOperationException("no font can be loaded");
        }

        /** The raw text of iKey in iSection, or null when absent (iRequired: an error naming the key). */
        private string lookup(string iSection, string iKey, bool iRequired)
        {
            Dictionary<string, string> section;
            string value = null;
            if (_sections.TryGetValue(iSection, out section)) section.TryGetValue(iKey, out value);
            if (value == null && iRequired)
                throw new KeyNotFoundException("theme '" + _name + "' has no " + iSection + " '" + iKey + "'");
            return value;
        }

        private T parsed<T>(string iSection, string iKey, bool iRequired, System.Func<string[], T> iParse) where T : class
        {
            lock (_parsed)
            {
                object o;
                if (_parsed.TryGetValue(iSection + ":" + iKey, out o)) return (T)o;
                string text = lookup(iSection, iKey, iRequired);
                T value = null;
                if (text != null)
                {
                    try { value = iParse(text.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries)); }
                    catch (System.Exception e) when (!(e is KeyNotFoundException))
                    { throw new System.FormatException("theme '" + _name + "': bad " + iSection + " '" + iKey + "=" + text + "'", e); }
                }
                _parsed[iSection + ":" + iKey] = value;
                return value;
            }
        }

        private static int integer(string[] t, int i) { return t.Length > i ? int.Parse(t[i]) : 0; }

        public virtual CATIColor getColor(string iKey) { return parsed("Color", iKey, true, t => CATColorFactory.parse(t[0])); }

        /** "family size [bold] [italic]", size in points. */
        public virtual CATIFont getFont(string iKey) { return getFont(iKey, true); }

        /** iRequired false: null when the theme has no such font. */
        public virtual CATIFont getFont(string iKey, bool iRequired)
        {
            return parsed<CATIFont>("Font", iKey, iRequired, t =>
            {
                int n = t.Length, style = 0;
                for (; n > 0 && (t[n - 1] == "bold" || t[n - 1] == "italic"); n--) style |= t[n - 1] == "bold" ? 1 : 2;
                return new CATFont(string.Join(" ", t, 0, n - 1), int.Parse(t[n - 1]), style);
            });
        }

        public virtual int getInteger(string iKey)
        {
            return int.Parse(lookup("Integer", iKey, true));
        }

        public virtual CATSkin getSkin(string iKey)
        {
            return parsed<CATSkin>("Skin", iKey, true, t =>
            {
                switch (t[0])
                {
                    case "default": return new CATSkinDefault();
                    case "flat": return new CATSkinFlat(CATColorFactory.parse(t[1]), t.Length > 2 ? CATColorFactory.parse(t[2]) : null, integer(t, 3), integer(t, 4), integer(t, 5), integer(t, 6));
                    case "border": return new CATSkinBorder(CATColorFactory.parse(t[1]), CATColorFactory.parse(t[2]), CATColorFactory.parse(t[3]), integer(t, 4), integer(t, 5), integer(t, 6));
                    case "box": return new CATSkinBox(getImage(t[1]), getImage(t[2]), getImage(t[3]));
                    case "image": return new CATSkinImage(t[1], getImage(t[1].IndexOf('.') < 0 ? t[1] + ".jpg" : t[1]), integer(t, 2), integer(t, 3));
                    default: throw new System.FormatException("unknown skin kind " + t[0]);
                }
            });
        }

        /** An image under resources/graphic (e.g. "Globe.gif"); null when there is none. */
        public virtual CATIImage getImage(string iName) { return _images.getImage("resources/graphic/" + iName); }

        /** "mask r g b"; null when the theme has no such filter (the callers then choose their own). */
        public virtual CATIImageFilter getFilter(string iKey)
        {
            return parsed<CATIImageFilter>("Filter", iKey, false, t => new CATMaskFilter(int.Parse(t[1]), int.Parse(t[2]), int.Parse(t[3])));
        }
    }
}
