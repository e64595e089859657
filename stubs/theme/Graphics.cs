// Stand-in for the theme library (com.quavanex.catjdialog.theme): colours, fonts, images, filters and the graphic context, drawn, measured and encoded with SkiaSharp.
using SkiaSharp;

namespace com.quavanex.catjdialog.theme
{
    public interface CATIColor
    {
        /** The CSS colour text, "#rrggbb". */
        string getName();
    }

    public class CATColorFactory
    {
        public static CATIColor getColor(int r, int g, int b) { return new CATColor(new SKColor((byte)r, (byte)g, (byte)b)); }

        /** Parses "#rrggbb". */
        public static CATIColor parse(string iText) { return new CATColor(SKColor.Parse(iText)); }
    }

    internal class CATColor : CATIColor
    {
        internal readonly SKColor _c;
        internal CATColor(SKColor iColor) { _c = iColor; }
        public string getName() { return "#" + _c.Red.ToString("x2") + _c.Green.ToString("x2") + _c.Blue.ToString("x2"); }
    }

    public interface CATIFont
    {
        CATSize getStringDimension(string iString);
        /** Size in points. */
        int getSize();
        string getFamily();
        /** Bit 1 bold, bit 2 italic. */
        int getStyle();
    }

    internal class CATFont : CATIFont
    {
        private readonly string _family;
        private readonly int _size, _style;
        internal readonly SKFont _font;

        internal CATFont(string iFamily, int iSize, int iStyle)
        {
            _family = iFamily; _size = iSize; _style = iStyle;
            SKTypeface face = SKTypeface.FromFamilyName(iFamily, (iStyle & 1) != 0 ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal,
                SKFontStyleWidth.Normal, (iStyle & 2) != 0 ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
            // Points to pixels at 96 pixels an inch, as the browser shows the stylesheet's "pt".
            _font = new SKFont(face, iSize * 96f / 72f);
        }

        public CATSize getStringDimension(string iString)
        {
            SKFontMetrics m = _font.Metrics;
            return new CATSize((int)System.Math.Ceiling(_font.MeasureText(iString ?? "")), (int)System.Math.Ceiling(m.Descent - m.Ascent));
        }
        public int getSize() { return _size; }
        public string getFamily() { return _family; }
        public int getStyle() { return _style; }
    }

    public interface CATIGraphicContext
    {
        void drawImage(CATIImage iImage, int x, int y, int w, int h);
        void drawImage(CATIImage iImage, int x, int y);
        /** (x, y) is the top left corner of the text's box, as getStringDimension measures it. */
        void drawString(CATIFont iFont, CATIColor iColor, string iText, int x, int y);
        void fillRect(CATIColor iColor, int x, int y, int w, int h);
    }

    internal class CATGraphicContext : CATIGraphicContext
    {
        private readonly SKCanvas _canvas;
        internal CATGraphicContext(SKBitmap iBitmap) { _canvas = new SKCanvas(iBitmap); }

        public void drawImage(CATIImage iImage, int x, int y, int w, int h)
        {
            if (iImage == null) return;
            using (SKImage img = SKImage.FromBitmap(((CATImage)iImage)._bitmap))
                _canvas.DrawImage(img, new SKRect(x, y, x + w, y + h), new SKSamplingOptions(SKFilterMode.Linear));
            _canvas.Flush();
        }
        public void drawImage(CATIImage iImage, int x, int y) { drawImage(iImage, x, y, iImage.getWidth(), iImage.getHeight()); }

        public void drawString(CATIFont iFont, CATIColor iColor, string iText, int x, int y)
        {
            SKFont font = ((CATFont)iFont)._font;
            using (SKPaint paint = new SKPaint { Color = ((CATColor)iColor)._c, IsAntialias = true })
                _canvas.DrawText(iText ?? "", x, y - font.Metrics.Ascent, SKTextAlign.Left, font, paint);
            _canvas.Flush();
        }

        public void fillRect(CATIColor iColor, int x, int y, int w, int h)
        {
            using (SKPaint paint = new SKPaint { Color = ((CATColor)iColor)._c })
                _canvas.DrawRect(new SKRect(x, y, x + w, y + h), paint);
            _canvas.Flush();
        }
    }

    public interface CATIImage
    {
        int getWidth();
        int getHeight();
        CATIGraphicContext getGraphicContext();
        void encodePNG(java.io.OutputStream iStream);
        void encodeJPEG(java.io.OutputStream iStream);
    }

    internal class CATImage : CATIImage
    {
        internal readonly SKBitmap _bitmap;
        internal CATImage(SKBitmap iBitmap) { _bitmap = iBitmap; }
        public int getWidth() { return _bitmap.Width; }
        public int getHeight() { return _bitmap.Height; }
        public CATIGraphicContext getGraphicContext() { return new CATGraphicContext(_bitmap); }
        public void encodePNG(java.io.OutputStream iStream) { encode(iStream, SKEncodedImageFormat.Png); }
        public void encodeJPEG(java.io.OutputStream iStream) { encode(iStream, SKEncodedImageFormat.Jpeg); }

        private void encode(java.io.OutputStream iStream, SKEncodedImageFormat iFormat)
        {
            using (SKImage img = SKImage.FromBitmap(_bitmap))
            using (SKData data = img.Encode(iFormat, 90))
            {
                byte[] bytes = data.ToArray();
                iStream.write(bytes, 0, bytes.Length);
            }
        }
    }

    /** A collection that finds images by name (the back end's image cache). */
    public interface CATIImageCollection
    {
        CATIImage getImage(string iName);
    }

    public interface CATIImageFilter { }

    /** Makes the pixels of one colour transparent (magenta when no colour is given). */
    public class CATMaskFilter : CATIImageFilter
    {
        internal readonly SKColor _mask;
        public CATMaskFilter() : this(255, 0, 255) { }
        public CATMaskFilter(int r, int g, int b) { _mask = new SKColor((byte)r, (byte)g, (byte)b); }
    }

    public class CATImageFactory
    {
        /** A w x h image: fully transparent when a transparent colour is given, white otherwise. */
        public static CATIImage getBufferedImage(int w, int h, CATIColor iTransparentColor)
        {
            SKBitmap bm = new SKBitmap(new SKImageInfo(System.Math.Max(w, 1), System.Math.Max(h, 1), SKColorType.Rgba8888, SKAlphaType.Premul));
            bm.Erase(iTransparentColor != null ? ((CATColor)iTransparentColor)._c.WithAlpha(0) : SKColors.White);
            return new CATImage(bm);
        }

        public static CATIImage getCropImage(CATIImage iSource, int x, int y, int w, int h)
        {
            SKBitmap bm = new SKBitmap(new SKImageInfo(w, h, SKColorType.Rgba8888, SKAlphaType.Premul));
            bm.Erase(SKColors.Transparent);
            CATImage crop = new CATImage(bm);
            crop.getGraphicContext().drawImage(iSource, -x, -y);
            return crop;
        }

        /** Decodes a PNG, GIF, JPEG or BMP file; null when it is not an image. */
        public static CATIImage getFileImage(java.io.File iFile)
        {
            SKBitmap bm = SKBitmap.Decode(iFile.getPath());
            return bm == null ? null : new CATImage(bm.Copy(SKColorType.Rgba8888));
        }

        public static CATIImage getFilteredImage(CATIImage iImage, CATIImageFilter iFilter)
        {
            if (iImage == null) return null;
            SKBitmap bm = ((CATImage)iImage)._bitmap.Copy(SKColorType.Rgba8888);
            SKColor mask = ((CATMaskFilter)iFilter)._mask;
            for (int y = 0; y < bm.Height; y++)
                for (int x = 0; x < bm.Width; x++)
                {
                    SKColor p = bm.GetPixel(x, y);
                    if (p.Red == mask.Red && p.Green == mask.Green && p.Blue == mask.Blue) bm.SetPixel(x, y, SKColors.Transparent);
                }
            return new CATImage(bm);
        }
    }
}
