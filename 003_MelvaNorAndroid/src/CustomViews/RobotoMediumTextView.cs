/*
 * A TextView that applies the application-wide RobotoMediumTypeface at normal style in each of its
 * three constructors, whether it is built from code, from layout XML, or with a default style.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace MelvaNor.Android.CustomViews
{
    public sealed class RobotoMediumTextView : TextView
    {
        public RobotoMediumTextView(Context context) : base(context)
        {
            // MelvaNorApplication.RobotoMediumTypeface must already be loaded before any of
            // these views is built.
            SetTypeface(MelvaNorApplication.RobotoMediumTypeface, TypefaceStyle.Normal);
        }

        public RobotoMediumTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Layout inflation calls this constructor, so views declared in XML get the typeface
            // here too.
            SetTypeface(MelvaNorApplication.RobotoMediumTypeface, TypefaceStyle.Normal);
        }

        public RobotoMediumTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            SetTypeface(MelvaNorApplication.RobotoMediumTypeface, TypefaceStyle.Normal);
        }
    }
}
