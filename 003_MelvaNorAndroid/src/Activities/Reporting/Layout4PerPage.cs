/*
 * Builds four image frames once, in a two by two block on the default 21 by 27 grid, and returns
 * that same list on every read of Images.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MelvaNor.Android.Activities.Reporting
{
	public sealed class Layout4PerPage : ReportLayout
	{
		readonly List<ReportImage> _images;

		public Layout4PerPage()
		{
			// Each frame is 9 columns by 10 rows; x at columns 1 and 11 and y at rows 3 and 14
			// leave a one-cell gap between neighbours.
			_images = new List<ReportImage>
			          {
			          	new ReportImage(new RectangleF(GetColumnWidth(1), GetRowHeight(14), GetColumnWidth(9), GetRowHeight(10)))
			          	,
			          	new ReportImage(new RectangleF(GetColumnWidth(11), GetRowHeight(14), GetColumnWidth(9), GetRowHeight(10)))
			          	,
			          	new ReportImage(new RectangleF(GetColumnWidth(1), GetRowHeight(3), GetColumnWidth(9), GetRowHeight(10)))
			          	,
			          	new ReportImage(new RectangleF(GetColumnWidth(11), GetRowHeight(3), GetColumnWidth(9), GetRowHeight(10)))
			          };
		}

		public override List<ReportImage> Images
		{
			get { return _images; }
		}
	}
}
