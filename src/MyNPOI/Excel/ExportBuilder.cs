/*
 * Builds an .xls workbook with NPOI from a JSON layout and a list of items, then sends it as a
 * download in the current ASP.NET response. Column registers one compiled selector per sheet
 * column, so it has to be called before Export. Export reads the "root" object, creates the header
 * rows, gives each head entry a style and a region, and writes one data row per item below the
 * header. Colours go through a cache local to the call, which gives each new hex string the next
 * custom palette index. Export ends with Response.End, so nothing after the call runs in that
 * request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Record;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace MyNPOI.Excel
{
    /// <summary>
    /// Writes rows to an .xls sheet under a header described in JSON, and sends the workbook as the
    /// current response. Columns are written left to right in the order they are added.
    /// </summary>
    public class ExportBuilder<T>
    {
        /// <summary>
        /// The position in this list is the sheet column index, and every data row calls each
        /// selector once.
        /// </summary>
        private readonly List<Func<T, string>> columns = new List<Func<T, string>>();

        public ExportBuilder<T> Column(Expression<Func<T, string>> column)
        {
            columns.Add(column.Compile());
            return this;
        }

        /// <summary>
        /// The header takes the first root.rowspan rows; each head entry's title stands in the
        /// top-left cell of its cellregion ('firstRow,lastRow,firstCol,lastCol'), and every cell of
        /// the region takes the entry's style. The rows follow, one string cell per column.
        /// </summary>
        public void Export(List<T> rows, string fileName, string json)
        {
            // The casts below need "sheetname", "defaultwidth", "defaultheight" and "rowspan"
            // under "root", and they fail when one is missing.
            JToken root = JObject.Parse(json)["root"];
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet((string)root["sheetname"]);
            sheet.DefaultColumnWidth = (int)root["defaultwidth"];
            sheet.DefaultRowHeightInPoints = (float)root["defaultheight"];
            int headRows = (int)root["rowspan"];
            // The head loop reaches rows only through GetRow, which gives null for a row not yet
            // created, so every cellregion has to stay within the first rowspan rows.
            for (int r = 0; r < headRows; r++)
            {
                sheet.CreateRow(r);
            }

            // Each colour gets a palette entry of its own, from the first custom index on.
            HSSFPalette palette = workbook.GetCustomPalette();
            Dictionary<string, short> colors = new Dictionary<string, short>(StringComparer.OrdinalIgnoreCase);
            Func<string, short> color = hex =>
            {
                short index;
                if (!colors.TryGetValue(hex, out index))
                {
                    // The count before the Add gives the next index, so the first distinct colour
                    // takes FIRST_COLOR_INDEX and the second takes the index after it. A hex
                    // string seen before, in any letter case, reuses its index.
                    index = (short)(PaletteRecord.FIRST_COLOR_INDEX + colors.Count);
                    // This expects "#RRGGBB": "#2556C9" gives 0x25, 0x56 and 0xC9. A shorter
                    // string throws ArgumentOutOfRangeException.
                    palette.SetColorAtIndex(index, Convert.ToByte(hex.Substring(1, 2), 16),
                        Convert.ToByte(hex.Substring(3, 2), 16), Convert.ToByte(hex.Substring(5, 2), 16));
                    colors.Add(hex, index);
                }
                return index;
            };

            // The border is the sheet's: every header cell takes it, in one colour.
            bool bordered = (string)root["borderstyle"] == "solid";
            // Only the exact, case-sensitive value "solid" turns borders on. The border colour is
            // registered before any head colour, so it takes the first custom index.
            short border = bordered ? color((string)root["bordercolor"]) : (short)0;

            foreach (JToken head in root["head"])
            {
                // The order is firstRow,lastRow,firstCol,lastCol: "0,1,0,0" covers rows 0 and 1 of
                // column 0.
                int[] region = Array.ConvertAll(((string)head["cellregion"]).Split(','), int.Parse);
                ICellStyle style = workbook.CreateCellStyle();
                IFont font = workbook.CreateFont();
                if (head["fontsize"] != null)
                {
                    font.FontHeightInPoints = (double)head["fontsize"];
                }
                if (head["fontName"] != null)
                {
                    font.FontName = (string)head["fontName"];
                }
                if (head["fontcolor"] != null)
                {
                    font.Color = color((string)head["fontcolor"]);
                }
                style.SetFont(font);
                if (head["align"] != null)
                {
                    // The name is matched without regard to case, so "center" gives Center. An
                    // unknown name throws ArgumentException.
                    style.Alignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), (string)head["align"], true);
                }
                if (head["bgcolor"] != null)
                {
                    style.FillForegroundColor = color((string)head["bgcolor"]);
                    // The foreground colour shows only with a solid pattern.
                    style.FillPattern = FillPattern.SolidForeground;
                }
                if (bordered)
                {
                    style.BorderTop = style.BorderBottom = style.BorderLeft = style.BorderRight = BorderStyle.Thin;
                    style.TopBorderColor = style.BottomBorderColor = style.LeftBorderColor = style.RightBorderColor = border;
                }

                // Every cell of the region takes the style, so fill and borders cover the whole
                // merged area and not only its top-left cell.
                for (int r = region[0]; r <= region[1]; r++)
                {
                    for (int c = region[2]; c <= region[3]; c++)
                    {
                        sheet.GetRow(r).CreateCell(c).CellStyle = style;
                    }
                }
                sheet.GetRow(region[0]).GetCell(region[2]).SetCellValue((string)head["title"]);
                // A one-cell region such as "0,0,1,1" is not merged.
                if (region[0] != region[1] || region[2] != region[3])
                {
                    sheet.AddMergedRegion(new CellRangeAddress(region[0], region[1], region[2], region[3]));
                }
                if (head["width"] != null)
                {
                    // Width is given in characters and stored in units of 1/256 character, so 20
                    // becomes 5120. Only the first column of the region gets it.
                    sheet.SetColumnWidth(region[2], (int)head["width"] * 256);
                }
            }

            // Data starts right below the header, so with rowspan 1 the first item goes on row 1.
            // Each row gets columns.Count cells, however many head entries there are.
            for (int i = 0; i < rows.Count; i++)
            {
                IRow row = sheet.CreateRow(headRows + i);
                for (int c = 0; c < columns.Count; c++)
                {
                    row.CreateCell(c, CellType.String).SetCellValue(columns[c](rows[i]));
                }
            }

            MemoryStream stream = new MemoryStream();
            workbook.Write(stream);
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            // The name is URL-encoded as UTF-8 so that non-ASCII names survive the header.
            // HttpUtility turns a space into '+'.
            response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(fileName, Encoding.UTF8));
            response.BinaryWrite(stream.ToArray());
            response.End();
        }
    }
}
