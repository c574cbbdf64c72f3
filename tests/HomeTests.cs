/*
 * Checks the home page markup, then posts its button and reads the returned .xls back with NPOI to
 * check the header texts, colours, font, alignment, column widths and data rows.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace WebApplication1.Tests
{
    [Collection("site")]
    public class HomeTests
    {
        [Fact]
        public void HomePageShowsTheButtonAndTheMastersLinks()
        {
            Browser browser = new Browser().Open("/");

            Assert.Contains("value=\"导出Excel\"", browser.Html);
            Assert.Contains("href=\"Account/Login.aspx\">Log In</a>", browser.Html);
            // The ctl00_ prefix shows these ids come from the master page's controls.
            Assert.Contains("id=\"ctl00_HeadHomeLink\" href=\"Default.aspx\"", browser.Html);
            Assert.Contains("id=\"ctl00_HeadAboutLink\" href=\"About.aspx\"", browser.Html);
            // The relative path resolves against the current Url, which is the root.
            Assert.Contains("<h2>About</h2>", browser.Open("About.aspx").Html);
        }

        [Fact]
        public void ButtonExportsTheSampleRowsUnderTheHeaderOfTheirColumns()
        {
            // Posting Button1 with its caption makes the server handle that button's click.
            Browser browser = new Browser().Open("/").Submit("$Button1", "导出Excel");

            Assert.Equal("application/vnd.ms-excel", browser.Response.Content.Headers.ContentType.MediaType);
            // The export URL-encodes the file name, so it is decoded before the comparison.
            Assert.Equal("用户投保信息.xls", Uri.UnescapeDataString(browser.Response.Content.Headers.ContentDisposition.FileName));
            HSSFWorkbook workbook = new HSSFWorkbook(new MemoryStream(browser.Response.Content.ReadAsByteArrayAsync().Result));
            ISheet sheet = workbook.GetSheet("按商机类型分类");
            Func<int, int, ICell> cell = (r, c) => sheet.GetRow(r).GetCell(c);

            // No merged regions means every head entry of this layout covers a single cell.
            Assert.Empty(sheet.MergedRegions);
            Assert.Equal(new[] { "排序", "统计日期", "后台预约", "在线咨询", "电话咨询" }, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));

            HSSFPalette palette = workbook.GetCustomPalette();
            // The RGB bytes are widened to short so that they compare with the short arrays below.
            Func<short, short[]> rgb = index => palette.GetColor(index).RGB.Select(b => (short)b).ToArray();
            ICellStyle sortStyle = cell(0, 0).CellStyle;
            IFont sortFont = sortStyle.GetFont(workbook);
            Assert.Equal(FillPattern.SolidForeground, sortStyle.FillPattern);
            Assert.Equal(new short[] { 0xDE, 0x0A, 0x0A }, rgb(sortStyle.FillForegroundColor));
            Assert.Equal(new short[] { 0xFF, 0xFF, 0xFF }, rgb(sortFont.Color));
            Assert.Equal(new short[] { 0x25, 0x56, 0xC9 }, rgb(cell(0, 1).CellStyle.FillForegroundColor));
            Assert.Equal(new short[] { 0xC9, 0x67, 0x25 }, rgb(cell(0, 1).CellStyle.GetFont(workbook).Color));
            Assert.Equal(14, sortFont.FontHeightInPoints);
            Assert.Equal(HorizontalAlignment.Center, sortStyle.Alignment);
            // No border on a header cell shows that this layout's borderstyle is not "solid".
            Assert.Equal(BorderStyle.None, sortStyle.BorderBottom);
            // Widths are in 1/256 character, so these are 20 and 80 characters.
            Assert.Equal(20 * 256, sheet.GetColumnWidth(0));
            Assert.Equal(80 * 256, sheet.GetColumnWidth(1));

            string[][] rows = { new[] { "1", "2013-05-08", "44", "5", "6" }, new[] { "2", "2013-05-09", "144", "45", "664" }, new[] { "3", "2013-05-08", "434", "578", "56" } };
            // LastRowNum is zero-based: the header row plus three data rows gives 3.
            Assert.Equal(3, sheet.LastRowNum);
            for (int r = 0; r < rows.Length; r++)
            {
                // Data starts at row 1, after the one header row. A cell that is not a string maps
                // to null and fails the comparison.
                Assert.Equal(rows[r], sheet.GetRow(r + 1).Cells.Select(c => c.CellType == CellType.String ? c.StringCellValue : null));
            }
        }
    }
}
