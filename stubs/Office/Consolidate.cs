// Stand-in for Excel's data consolidation (Range.Consolidate): sources in open workbooks of the
// same application or in closed files, read through NPOI; links are written as values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlConsolidationFunction
	{
		xlAverage = -4106, xlCount = -4112, xlCountNums = -4113, xlMax = -4136, xlMin = -4139, xlProduct = -4149,
		xlStDev = -4155, xlStDevP = -4156, xlSum = -4157, xlVar = -4164, xlVarP = -4165
	}

	public partial class Range
	{
		/// <summary>
		/// Sources: "[Book1.xls]Sheet1!R2C2:R5C3" (open book), "'/dir/[q1.xls]Sheet1'!R1C1:R3C2" or
		/// "'/dir/q1.xlsSheet1'!R1C1:R3C2" (closed file). Cells match by position or by the labels of
		/// the top row and/or left column.
		/// </summary>
		public object Consolidate(object Sources, object Function, object TopRow, object LeftColumn, object CreateLinks)
		{
			bool top = true.Equals(TopRow), left = true.Equals(LeftColumn);
			var rows = new List<object>();
			var cols = new List<object>();
			var keys = new Dictionary<string, int>();
			var data = new Dictionary<long, List<object>>();
			// Sources must be a string[] here; an object[] of reference strings, which Excel also
			// accepts, fails this cast.
			foreach (string src in (string[])Sources)
			{
				object[,] b = Source(src);
				int[] cj = new int[b.GetLength(1)];
				for (int j = left ? 1 : 0; j < cj.Length; j++)
					cj[j] = Slot(top, b[0, j], j, cols, keys, "c");
				for (int i = top ? 1 : 0; i < b.GetLength(0); i++)
				{
					int ri = Slot(left, b[i, 0], i, rows, keys, "r");
					for (int j = left ? 1 : 0; j < cj.Length; j++)
					{
						long k = (long)ri << 16 | (uint)cj[j];
						List<object> l;
						if (b[i, j] == null || ri < 0 || cj[j] < 0)
							continue;
						if (!data.TryGetValue(k, out l))
							data[k] = l = new List<object>();
						l.Add(b[i, j]);
					}
				}
			}
			int r0 = r1 + (top ? 1 : 0), c0 = c1 + (left ? 1 : 0);
			if (top && left)
				sheet.Set(r1, c1, null);
			for (int j = 0; top && j < cols.Count; j++)
				sheet.Set(r1, c0 + j, cols[j]);
			for (int i = 0; i < rows.Count; i++)
			{
				if (left)
					sheet.Set(r0 + i, c1, rows[i]);
				for (int j = 0; j < cols.Count; j++)
				{
					List<object> l;
					data.TryGetValue((long)i << 16 | (uint)j, out l);
					sheet.Set(r0 + i, c0 + j, l == null ? null : Apply((XlConsolidationFunction)Function, l));
				}
			}
			return true;
		}

		/// <summary>The result row or column of a label (first-seen order) or of a position; -1 for no label.</summary>
		static int Slot(bool byLabel, object label, int pos, List<object> list, Dictionary<string, int> keys, string axis)
		{
			if (byLabel && label == null)
				return -1;
			string k = axis + (byLabel ? "L" + Convert.ToString(label).ToUpperInvariant() : "#" + pos);
			int n;
			if (!keys.TryGetValue(k, out n))
			{
				keys[k] = n = list.Count;
				list.Add(byLabel ? label : null);
			}
			return n;
		}

		object[,] Source(string src)
		{
			int bang = src.LastIndexOf('!');
			string book = src.Substring(0, bang).Trim('\'');
			// As in Excel, a name with a space or another sign must stand in quotes.
			if (src[0] != '\'' && Regex.IsMatch(book, @"[^\w.\[\]]"))
				throw new COMException("Invalid reference '" + src + "'.");
			int lb = book.IndexOf('['), rb = book.IndexOf(']');
			string sheetName = book.Substring(rb + 1);
			Workbook wb;
			if (lb == 0)
				wb = sheet.book.app.Workbooks[book.Substring(1, rb - 1)];
			else if (lb > 0)
				wb = new Workbook(sheet.book.app, book.Substring(0, lb) + book.Substring(lb + 1, rb - lb - 1), true);
			else
			{
				int n = book.Length;
				while (!File.Exists(book.Substring(0, n)))
					n--;
				wb = new Workbook(sheet.book.app, book.Substring(0, n), true);
				sheetName = book.Substring(n);
			}
			int[] x = Worksheet.Box(src.Substring(bang + 1));
			return new Range((Worksheet)wb.Worksheets[sheetName], x[0], x[1], x[2], x[3]).Block();
		}

		static object Apply(XlConsolidationFunction f, List<object> l)
		{
			if (f == XlConsolidationFunction.xlCount)
				return (double)l.Count;
			List<double> x = l.OfType<double>().ToList();
			int n = x.Count;
			if (f == XlConsolidationFunction.xlCountNums)
				return (double)n;
			if (n == 0)
				return null;
			double s = x.Sum(), m = s / n, q = x.Sum(v => (v - m) * (v - m));
			switch (f)
			{
				case XlConsolidationFunction.xlSum: return s;
				case XlConsolidationFunction.xlAverage: return m;
				case XlConsolidationFunction.xlMax: return x.Max();
				case XlConsolidationFunction.xlMin: return x.Min();
				case XlConsolidationFunction.xlProduct: return x.Aggregate(1.0, (a, v) => a * v);
				case XlConsolidationFunction.xlVarP: return q / n;
				case XlConsolidationFunction.xlStDevP: return Math.Sqrt(q / n);
				// With a single value, the sample variance and deviation give an empty cell here,
				// where Excel gives a #DIV/0! error.
				case XlConsolidationFunction.xlVar: return n > 1 ? q / (n - 1) : (object)null;
				default: return n > 1 ? Math.Sqrt(q / (n - 1)) : (object)null;
			}
		}
	}
}
