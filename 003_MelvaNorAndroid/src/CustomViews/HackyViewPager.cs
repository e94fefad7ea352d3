/*
 * A ViewPager that catches any exception thrown while the base class decides whether to intercept
 * a touch event, and reports no interception instead.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Runtime;

namespace MelvaNor.Android.CustomViews
{
	public class HackyViewPager : global::Android.Support.V4.View.ViewPager
	{
		public HackyViewPager(Context context) : base(context)
		{
		}

		public HackyViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			try
			{
				return base.OnInterceptTouchEvent(ev);
			}
			catch(Exception)
			{
				return false;
			}
		}
	}
}
