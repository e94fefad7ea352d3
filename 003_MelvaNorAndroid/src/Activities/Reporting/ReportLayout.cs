/*
 * Adds an abstract list of image frames and default header, logo and four footer rectangles to the
 * page grid. Here y grows with the row index, so the footers sit near y 0 and the header and logo
 * sit near Dimensions.Height.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MelvaNor.Android.Activities.Reporting
{
	public abstract class ReportLayout : PdfPageLayout
	{
		public abstract List<ReportImage> Images { get; }

		public virtual RectangleF Footer1
		{
			get { return new RectangleF(GetColumnWidth(1), GetRowHeight(1), GetColumnWidth(8), GetRowHeight(2)); }
		}

		public virtual RectangleF Footer2
		{
			get { return new RectangleF(GetColumnWidth(1), 0, GetColumnWidth(8), GetRowHeight(2)); }
		}

		public virtual RectangleF Footer3
		{
			get { return new RectangleF(GetColumnWidth(12), GetRowHeight(1), GetColumnWidth(8), GetRowHeight(2)); }
		}

		public virtual RectangleF Footer4
		{
			get { return new RectangleF(GetColumnWidth(12), 0, GetColumnWidth(8), GetRowHeight(2)); }
		}

		public virtual RectangleF Header
		{
			// Mixes the page height with the truncated RowHeight: at 150 DPI and 27 rows, y is
			// 1650 − 30 − 61 = 1559.
			get { return new RectangleF(GetColumnWidth(1), Dimensions.Height - RowHeight / 2 - RowHeight, GetColumnWidth(8), GetRowHeight(1)); }
		}

		public virtual RectangleF Logo
		{
			get { return new RectangleF(GetColumnWidth(12), Dimensions.Height - GetRowHeight(3), GetColumnWidth(8), GetRowHeight(2)); }
		}
	}
}
