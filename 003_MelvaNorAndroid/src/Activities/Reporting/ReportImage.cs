using System;
using System.Drawing;

namespace MelvaNor.Android.Activities.Reporting
{
	public class ReportImage
	{
		public ReportImage() { }

		public ReportImage(RectangleF frame)
		{
			Frame = frame;
		}

		public RectangleF Frame { get; set; }

		/// <summary>
		/// Scale factor in (0, 1] that fits the image inside width by height; the image is never
		/// enlarged. For example, 3000x2000 into 600x300 gives min(0.2, 0.15) = 0.15.
		/// </summary>
		double GetResizeRatio(Size original, double width, double height)
		{
			// Determine the scale factor for vertically and horizontally
			double heightRatio = height / original.Height;
			double widthRatio = width / original.Width;

			// Get the smallest scale (so the image will scale as much as possible while still fitting completely)
			double ratio = Math.Min(widthRatio, heightRatio);
			if (Math.Abs(ratio - 0) < double.Epsilon)
			{
				// We couldn't downsize enough, just take the larger and set the missing dimension to the size we need,
				// the over width/height will be clipped by the rect of the PDF context
				ratio = Math.Max(widthRatio, heightRatio);
			}

			// If we are still <= 0 or larger than 1 we can't reduce the size of the image, we'll take the original size
			if (ratio <= 0 || ratio > 1)
			{
				// A ratio above 1 means the image already fits, so it is kept at its original
				// size.
				ratio = 1;
			}

			return ratio;
		}
	}
}
