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
            Assert.Contains("id=\"ctl00_HeadHomeLink\" href=\"Default.aspx\"", browser.Html);
            Assert.Contains("id=\"ctl00_HeadAboutLink\" href=\"About.aspx\"", browser.Html);
            Assert.Contains("<h2>About</h2>", browser.Open("About.aspx").Html);
        }

        [Fact]
        public void ButtonExportsTheSampleRowsUnderTheTwoRowHeader()
        {
            Browser browser = new Browser().Open("/").Submit("$Button1", "导出Excel");

            Assert.Equal("application/vnd.ms-excel", browser.Response.Content.Headers.ContentType.MediaType);
            Assert.Equal("用户投保信息.xls", Uri.UnescapeDataString(browser.Response.Content.Headers.ContentDisposition.FileName));
            HSSFWorkbook workbook = new HSSFWorkbook(new MemoryStream(browser.Response.Content.ReadAsByteArrayAsync().Result));
            ISheet sheet = workbook.GetSheet("按商机类型分类");
            Func<int, int, ICell> cell = (r, c) => sheet.GetRow(r).GetCell(c);

            Assert.Equal(new[] { "A1:A2", "B1:B2", "C1:H1", "I1:K1", "L1:L2" },
                sheet.MergedRegions.Select(region => region.FormatAsString()).OrderBy(a => a));
            string[] titles = { "排序", "统计日期", "商机阶段", "商机关闭", "合计", "挖掘商机", "获取认同", "方案制定", "问题处理", "客户促成", "签单处理" };
            int[][] places = { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 0, 2 }, new[] { 0, 8 }, new[] { 0, 11 },
                new[] { 1, 2 }, new[] { 1, 3 }, new[] { 1, 4 }, new[] { 1, 5 }, new[] { 1, 6 }, new[] { 1, 7 } };
            for (int i = 0; i < titles.Length; i++)
            {
                Assert.Equal(titles[i], cell(places[i][0], places[i][1]).StringCellValue);
            }

            HSSFPalette palette = workbook.GetCustomPalette();
            ICellStyle sortStyle = cell(0, 0).CellStyle;
            IFont sortFont = sortStyle.GetFont(workbook);
            Assert.Equal(FillPattern.SolidForeground, sortStyle.FillPattern);
            Assert.Equal(new short[] { 0x82, 0x0C, 0x5F }, palette.GetColor(sortStyle.FillForegroundColor).RGB.Select(b => (short)b));
            Assert.Equal(new short[] { 0xFB, 0xEC, 0x00 }, palette.GetColor(sortFont.Color).RGB.Select(b => (short)b));
            Assert.Equal(14, sortFont.FontHeightInPoints);
            Assert.Equal(HorizontalAlignment.Center, sortStyle.Alignment);
            Assert.Equal(HorizontalAlignment.Right, cell(0, 11).CellStyle.Alignment);
            Assert.Equal(12, cell(1, 2).CellStyle.GetFont(workbook).FontHeightInPoints);
            ICellStyle mergedBelow = cell(1, 0).CellStyle;
            Assert.Equal(BorderStyle.Thin, mergedBelow.BorderBottom);
            Assert.Equal(new short[] { 0xED, 0x3C, 0x3C }, palette.GetColor(mergedBelow.BottomBorderColor).RGB.Select(b => (short)b));
            Assert.Equal(30 * 256, sheet.GetColumnWidth(0));
            Assert.Equal(12 * 256, sheet.GetColumnWidth(8));

            string[][] rows = { new[] { "1", "2013-05-08", "44", "5", "6" }, new[] { "2", "2013-05-09", "144", "45", "664" }, new[] { "3", "2013-05-08", "434", "578", "56" } };
            Assert.Equal(4, sheet.LastRowNum);
            for (int r = 0; r < rows.Length; r++)
            {
                Assert.Equal(rows[r], sheet.GetRow(r + 2).Cells.Select(c => c.CellType == CellType.String ? c.StringCellValue : null));
            }
        }
    }
}
