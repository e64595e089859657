/*
 * Draws two theme images side by side over the theme's portal starter background colour, and
 * reports the size that pair needs. The instance returned by getDoppleGanger registers itself with
 * CATDrawServlet under the name getName returns. The servlet finds it by that name when a URI
 * built by getImageURI comes back in a request. getImageSize and drawImage must agree, because the
 * size computed here is encoded in the URI and handed back to drawImage as iSize.
 */
using System;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml;

namespace com.quavanex.catjdialog.catjdghtml
{
/// <summary> This class is used to generate the double image hockup of the portal
/// </summary>
/// <seealso cref="com.quavanex.catjdialog.theme.CATTheme" />
/// <seealso cref="com.quavanex.catjdialog.theme.CATSkin" />
public class CATDoppleGanger : CATIImageGenerator
{
	public static CATDoppleGanger _inst;

	public static CATDoppleGanger getDoppleGanger()
	{
		if (_inst == null)
			_inst = new CATDoppleGanger();
		return _inst;
	}

	protected CATDoppleGanger()
	{
		CATDrawServlet.register(this);
	}

	/// <summary>
	/// Expects at least two arguments, both theme image names. With images of 40x20 and 30x50 in a
	/// 70x50 area, the first lands at (0,15) and the second at (40,0). A missing first image leaves
	/// x at 0, so the second image starts at the left edge.
	/// </summary>
	public virtual void drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, String[] iArgs)
	{
		CATIColor c = iTheme.getColor("Portal.Starter.Background");
		iGC.fillRect(c, 0, 0, iSize.w, iSize.h);

		String firstImage = iArgs[0];
		String secondImage = iArgs[1];

		CATIImage picture = iTheme.getImage(firstImage);

		int x = 0;

		if (picture != null)
		{
			int height = picture.getHeight();
			int y =  (iSize.h - height)/2;
			iGC.drawImage(picture, x, y, picture.getWidth(), picture.getHeight());
			x+=picture.getWidth();
		}

		picture = iTheme.getImage(secondImage);

		if(picture != null)
		{
			int height = picture.getHeight();
			int y =  (iSize.h - height)/2;
			iGC.drawImage(picture, x, y, picture.getWidth(), picture.getHeight());
		}
	}

    public virtual CATSize getImageSize(CATTheme iTheme, String[] iArgs)
    {
		CATSize result = new CATSize(0,0);

		String firstImage = iArgs[0];
		String secondImage = iArgs[1];

		CATIImage tmp = iTheme.getImage(firstImage);

		if (tmp != null)
		{
		   result.w = tmp.getWidth();
		   result.h = tmp.getHeight();
		}


		// The second image is drawn beside the first one, both centred on one height.
		tmp = iTheme.getImage(secondImage);
		if(tmp != null)
		{
		   result.w += tmp.getWidth();
		   result.h = Math.Max(result.h, tmp.getHeight());
		}

		return result;
	}
    public virtual CATSize getImageSize(CATTheme iTheme, String iFirstImage, String iSecondImage)
    {
		return getImageSize(iTheme, new String[] {iFirstImage, iSecondImage});
	}

	public virtual String getName()
	{
		return "Dopple";
	}

	public String getImageURI(CATDialog iDialog, CATTheme iTheme, String iFirstImage, String iSecondImage)
	{
		String[] args = new String[] {iFirstImage, iSecondImage};
		return CATDrawServlet.getImageURI(iDialog, this, this.getImageSize(iTheme, args), args);
	}

	public String getImageURI(CATDialog iDialog, CATSize iSize, String iFirstImage, String iSecondImage)
	{
		return CATDrawServlet.getImageURI(iDialog, this, iSize, new String[] {iFirstImage, iSecondImage});
	}
}
}
