/*
 * Derives a page size in pixels from a DPI and splits it into a grid, so subclasses place
 * rectangles by counting cells.
 */
using System;
using System.Drawing;

namespace MelvaNor.Android.Activities.Reporting
{
	public abstract class PdfPageLayout
	{
		public virtual int Dpi
		{ 
			get { return 150; }
		}

		public virtual Size Dimensions
		{
			get { return new Size((int)(Dpi * 8.5), Dpi * 11); }
		}

		public virtual int NumberOfColumns
		{
			get { return 21; }
		}

		public virtual int NumberOfRows
		{
			get { return 27; }
		}

		public int ColumnWidth
		{ 
			get { return Dimensions.Width / NumberOfColumns; }
		}

		public int RowHeight
		{ 
			get { return Dimensions.Height / NumberOfRows; }
		}

		public virtual int GetColumnWidth(int numberOfColumns)
		{
			// Divides as decimal and rounds only the product, so spans do not pile up truncation:
			// at 150 DPI with 21 columns, ColumnWidth is 60, but GetColumnWidth(21) is 1275.
			var widthPerColumn = decimal.Divide(Dimensions.Width, NumberOfColumns);
			return (int)Math.Round(widthPerColumn * numberOfColumns);
		}

		public virtual int GetRowHeight(int numberOfRows)
		{
			var heightPerRow = decimal.Divide(Dimensions.Height, NumberOfRows);
			return (int)Math.Round(heightPerRow * numberOfRows);
		}
	}
}
