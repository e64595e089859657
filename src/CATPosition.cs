using System;
namespace com.quavanex.catjdialog.catjdghtml
{
	
	public class CATPosition:CATRect
	{
		
		
		/// <summary>
		/// Fill flags are bits: FILL (3) is FILLH (1) | FILLV (2), so testing a single bit with
		/// &amp; also matches FILL.
		/// </summary>
		public const int NOFILL = 0;
		public const int FILL = 3;
		public const int FILLH = 1;
		public const int FILLV = 2;
		/// <summary>
		/// UNKNOWN (4) shares no bit with the fill flags, so isHJust and isVJust return false for
		/// it; only the OrUnk variants accept it.
		/// </summary>
		public const int UNKNOWN = 4;
		
		public int justif;
		
		private static short LOOSE_CONSTR;
		
		static CATPosition()
		{
			// LOOSE_CONSTR is read once per process when the class is first used, so a change to
			// CATDialogHtmlLoose takes effect only after restart.
			CATPosition.LOOSE_CONSTR = CATPrivate.getCachedBooleanEnv("CATDialogHtmlLoose", false)?((short) 1):((short) 0);
		}
		
		public CATPosition(CATRect r, int iJustification):base(r.x, r.y, r.w, r.h)
		{
			justif = iJustification;
		}
		
		
		public CATPosition(int x, int y, int w, int h, int iJustification):
			base(x, y, w, h)
		{
			justif = iJustification;
		}
		
		public override System.String ToString()
		{
			return "CATPosition(x:" + x + ",y:" + y + ",w:" + w + ",h:" + h + ",justif:" + justif + ")";
		}
		
		
		public static bool isHJust(CATRect iPosition)
		{
			// A plain CATRect carries no justification and is treated as not justified.
			if (!(iPosition is CATPosition))
				return false;
			return ((((CATPosition) iPosition).justif & CATPosition.FILLH) != 0);
		}
		
		
		
		public static bool isVJust(CATRect iPosition)
		{
			if (!(iPosition is CATPosition))
				return false;
			return ((((CATPosition) iPosition).justif & CATPosition.FILLV) != 0);
		}
		
		/// <summary>
		///* Horizontal justification, or unknown.<br>
		///* Unknown means that the positionning is nor horizontal
		///* nor vertical. Component that return this method as <code>true</code>
		///* can be place in top or bottôm container. *
		///* @see #isHJust
		///* @see #isVJustOrUnk
		///* @see #isVJust
		///* @see #isHJustOrUnk
		/// </summary>
		public static bool isHJustOrUnk(CATRect iPosition)
		{
			if (!(iPosition is CATPosition))
				return false;
			if (((CATPosition) iPosition).justif == CATPosition.UNKNOWN)
				return true;
			return ((((CATPosition) iPosition).justif & CATPosition.FILLH) != 0);
		}
		
		/// <summary>
		///* Vertical justification, or unknown.<br>
		///* Unknown means that the positionning is nor horizontal
		///* nor vertical. Component that return this method as <code>true</code>
		///* can be place in top or bottôm container. *
		///* @see #isVJust
		///* @see #isHJustOrUnk
		///* @see #isHJust
		///* @see #isVJustOrUnk
		/// </summary>
		public static bool isVJustOrUnk(CATRect iPosition)
		{
			if (!(iPosition is CATPosition))
				return false;
			if (((CATPosition) iPosition).justif == CATPosition.UNKNOWN)
				return true;
			return ((((CATPosition) iPosition).justif & CATPosition.FILLV) != 0);
		}
		
		
		/// <summary>
		///* Whether loose (relative) layout constraints are used.<br>
		///* Read from the CATDialogHtmlRelativeLayout setting, on by default.
		/// </summary>
		public static bool isLooseConstr(CATRect iPosition)
		{
			// The argument is ignored; the answer depends only on the cached
			// CATDialogHtmlRelativeLayout setting, so every position gets the same result.
			return CATPrivate.getCachedBooleanEnv("CATDialogHtmlRelativeLayout", true);
		}
	}
}
