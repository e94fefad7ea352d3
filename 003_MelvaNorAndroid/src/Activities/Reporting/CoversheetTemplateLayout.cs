/*
 * Places the blocks of a cover sheet page on a 44 by 57 grid, overriding the grid of PdfPageLayout
 * so that the inherited GetColumnWidth and GetRowHeight calls divide the page into these finer
 * cells. Each property builds a new RectangleF on every read, with x and width counted in columns
 * and y and height counted in rows.
 */
using System.Drawing;

namespace MelvaNor.Android.Activities.Reporting
{
	public class CoversheetTemplateLayout : PdfPageLayout
	{
		public override int NumberOfRows
		{
			get { return 57; }
		}

		public override int NumberOfColumns
		{
			get { return 44; }
		}

		public RectangleF Logo
		{
			// With the default 1275 by 1650 page, GetColumnWidth(21) rounds 1275 × 21 / 44 = 608.5
			// to 609, and GetRowHeight(51) rounds 1650 × 51 / 57 = 1476.3 to 1476.
			get { return new RectangleF(GetColumnWidth(21), GetRowHeight(51), GetColumnWidth(19), GetRowHeight(3)); }
		}

		public RectangleF HospitalName
		{
			get { return new RectangleF(GetColumnWidth(21), GetRowHeight(49), GetColumnWidth(19), GetRowHeight(1)); }
		}

		public RectangleF HospitalInfo
		{
			get { return new RectangleF(GetColumnWidth(21), GetRowHeight(38), GetColumnWidth(19), GetRowHeight(11)); }
		}

		public RectangleF PatientTitle
		{
			get { return new RectangleF(GetColumnWidth(4), GetRowHeight(43), GetColumnWidth(19), GetRowHeight(1)); }
		}

		public RectangleF PatientInfo
		{
			get { return new RectangleF(GetColumnWidth(4), GetRowHeight(38), GetColumnWidth(19), GetRowHeight(5)); }
		}

		public RectangleF ReportTitle
		{
			get { return new RectangleF(GetColumnWidth(7), GetRowHeight(35), GetColumnWidth(30), GetRowHeight(2)); }
		}

		public RectangleF InfoTitle
		{
			get { return new RectangleF(GetColumnWidth(7), GetRowHeight(34), GetColumnWidth(30), GetRowHeight(1)); }
		}

		public RectangleF InfoContent
		{
			get { return new RectangleF(GetColumnWidth(7), GetRowHeight(24), GetColumnWidth(30), GetRowHeight(10)); }
		}

		public RectangleF NotesTitle
		{
			get { return new RectangleF(GetColumnWidth(7), GetRowHeight(22), GetColumnWidth(30), GetRowHeight(1)); }
		}

		public RectangleF NotesContent
		{
			get { return new RectangleF(GetColumnWidth(7), GetRowHeight(12), GetColumnWidth(30), GetRowHeight(10)); }
		}

		public RectangleF Footer
		{
			get { return new RectangleF(GetColumnWidth(7), GetRowHeight(5), GetColumnWidth(30), GetRowHeight(6)); }
		}
	}
}
