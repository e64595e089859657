// Stand-in for the theme library (com.quavanex.catjdialog.theme): the skins a theme file describes (default, flat, border, box, image), painted through a CATIGraphicContext.
namespace com.quavanex.catjdialog.theme
{
    /** A skin paints a background; margins (x left, y top, w right, h bottom) are where content must not go. */
    public class CATSkin
    {
        protected CATRect _margins = new CATRect(0, 0, 0, 0);
        protected CATSize _size = new CATSize(0, 0);

        public virtual CATRect getMargins() { return new CATRect(_margins.x, _margins.y, _margins.w, _margins.h); }
        public virtual CATSize getPreferredSize() { return new CATSize(_size.w, _size.h); }
        public virtual void paint(CATIGraphicContext iGC, int x, int y, int w, int h) { }
    }

    /** "default": the theme says nothing for this skin; paints nothing. */
    public class CATSkinDefault : CATSkin { }

    /** "flat <colour> [<border colour> <border width> [<padding> [<w> <h>]]]" */
    public class CATSkinFlat : CATSkin
    {
        private readonly CATIColor _color, _borderColor;
        private readonly int _borderWidth;

        public CATSkinFlat(CATIColor iColor, CATIColor iBorderColor, int iBorderWidth, int iPadding, int iW, int iH)
        {
            _color = iColor; _borderColor = iBorderColor ?? iColor; _borderWidth = iBorderWidth;
            int m = iBorderWidth + iPadding;
            _margins = new CATRect(m, m, m, m);
            _size = new CATSize(System.Math.Max(iW, 2 * m), System.Math.Max(iH, 2 * m));
        }

        public virtual CATIColor getColor() { return _color; }
        public virtual CATIColor getBorderColor() { return _borderColor; }
        public virtual int getBorderWidth() { return _borderWidth; }

        public override void paint(CATIGraphicContext iGC, int x, int y, int w, int h)
        {
            iGC.fillRect(_color, x, y, w, h);
            int b = _borderWidth;
            if (b <= 0) return;
            iGC.fillRect(_borderColor, x, y, w, b);
            iGC.fillRect(_borderColor, x, y + h - b, w, b);
            iGC.fillRect(_borderColor, x, y, b, h);
            iGC.fillRect(_borderColor, x + w - b, y, b, h);
        }
    }

    /** "border <centre colour> <light colour> <dark colour> <width> [<w> <h>]": a raised bevel round a flat centre. */
    public class CATSkinBorder : CATSkin
    {
        private readonly CATIColor _center, _light, _dark;
        private readonly int _width;

        public CATSkinBorder(CATIColor iCenter, CATIColor iLight, CATIColor iDark, int iWidth, int iW, int iH)
        {
            _center = iCenter; _light = iLight; _dark = iDark; _width = iWidth;
            _margins = new CATRect(iWidth, iWidth, iWidth, iWidth);
            _size = new CATSize(System.Math.Max(iW, 2 * iWidth), System.Math.Max(iH, 2 * iWidth));
        }

        public virtual CATIColor getCenterColor() { return _center; }

        public override void paint(CATIGraphicContext iGC, int x, int y, int w, int h)
        {
            iGC.fillRect(_center, x, y, w, h);
            for (int i = 0; i < _width; i++)
            {
                iGC.fillRect(_light, x + i, y + i, w - 2 * i, 1);
                iGC.fillRect(_light, x + i, y + i, 1, h - 2 * i);
                iGC.fillRect(_dark, x + i, y + h - 1 - i, w - 2 * i, 1);
                iGC.fillRect(_dark, x + w - 1 - i, y + i, 1, h - 2 * i);
            }
        }
    }

    /** "box <left image> <middle image> <right image>": left and right at their width, the middle stretched. */
    public class CATSkinBox : CATSkin
    {
        private readonly CATIImage _left, _middle, _right;

        public CATSkinBox(CATIImage iLeft, CATIImage iMiddle, CATIImage iRight)
        {
            _left = iLeft; _middle = iMiddle; _right = iRight;
            _margins = new CATRect(width(iLeft), 0, width(iRight), 0);
            _size = new CATSize(width(iLeft) + width(iMiddle) + width(iRight),
                System.Math.Max(height(iLeft), System.Math.Max(height(iMiddle), height(iRight))));
        }

        private static int width(CATIImage i) { return i == null ? 0 : i.getWidth(); }
        private static int height(CATIImage i) { return i == null ? 0 : i.getHeight(); }

        public virtual CATIImage getLeftImage() { return _left; }
        public virtual CATIImage getMiddleImage() { return _middle; }
        public virtual CATIImage getRightImage() { return _right; }

        public override void paint(CATIGraphicContext iGC, int x, int y, int w, int h)
        {
            int l = width(_left), r = width(_right);
            iGC.drawImage(_left, x, y, l, h);
            iGC.drawImage(_middle, x + l, y, w - l - r, h);
            iGC.drawImage(_right, x + w - r, y, r, h);
        }
    }

    /** "image <name> [<w> <h>]": an image under resources/graphic ("name" without a dot means "name.jpg"), stretched. */
    public class CATSkinImage : CATSkin
    {
        private readonly string _name;
        private readonly CATIImage _image;

        public CATSkinImage(string iName, CATIImage iImage, int iW, int iH)
        {
            _name = iName; _image = iImage;
            _size = iW > 0 || iImage == null ? new CATSize(iW, iH) : new CATSize(iImage.getWidth(), iImage.getHeight());
        }

        public virtual string getImageName() { return _name; }

        public override void paint(CATIGraphicContext iGC, int x, int y, int w, int h) { iGC.drawImage(_image, x, y, w, h); }
    }
}
