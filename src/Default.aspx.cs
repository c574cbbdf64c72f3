/*
 * Exports a spreadsheet of statistic rows when Button1_Click runs: it builds an ExportBuilder over
 * StatisticOpSourceDto, registers five column selectors and passes the in-memory sampleRows list,
 * a file name and the TestCommomJson header description. Each header description is a JSON string.
 * Its root gives the number of header rows, the sheet name and the default width and height, plus
 * a head array in which each entry has a title, optional styling and the cells it covers. The rows
 * are a hard-coded list built when the page instance is created, not read from any data source.
 */
using System;
using System.Linq.Expressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using MyNPOI.Excel;


namespace WebApplication1
{
    public partial class _Default : Page
    {
        /// <summary>
        /// Nothing is prepared on load. The export's columns, rows and header all come from this
        /// page's fields and are put together inside Button1_Click.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each call creates a new builder, so columns registered by an earlier click do not carry
        /// over, and the same three rows are written every time. Only TestCommomJson is passed as
        /// the header. To use the two- or three-row layouts, change just the third argument to
        /// TestAdvanceJson or TestMoreAdvanceJson; the five selectors stay as they are.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Each selector turns one row into the text for one cell. The calls list SortId and
            // the date, then HTYY, ZXZX and DHZX, which is not the property order in
            // StatisticOpSourceDto. The titles in TestCommomJson follow this call order, so
            // reordering the calls without also moving the cellregion entries puts values under
            // other titles. Tracing the first sampleRows entry: SortId 1 gives "1". StatisticDate
            // gives "2013-05-08" through the yyyy-MM-dd pattern, a four-digit year with
            // zero-padded month and day, where the dashes are literal and not culture separators.
            // HTYY, ZXZX and DHZX then give "44", "5" and "6".
            new ExportBuilder<StatisticOpSourceDto>()
                .Column(dto => dto.SortId.ToString())
                .Column(dto => dto.StatisticDate.ToString("yyyy-MM-dd"))
                .Column(dto => dto.HTYY.ToString())
                .Column(dto => dto.ZXZX.ToString())
                .Column(dto => dto.DHZX.ToString())
                .Export(sampleRows, "用户投保信息.xls", TestCommomJson);
        }


        /// <summary>
        /// The header used by the export: one row tall with one cell per data column, titled as
        /// the columns are written. Each cellregion reads first row,
        /// last row, first column, last column, all counted from zero, so '0,0,1,1' covers only row
        /// 0, column 1. The width value given per cell replaces defaultwidth.
        /// </summary>
        private string TestCommomJson = @"{ 'root':{'rowspan':1,'sheetname':'按商机类型分类','defaultwidth':12,'defaultheight':55,'head':[ {
                                                                      'title':'排序',
                                                                      'align':'center',
                                                                      'bgcolor':'#DE0A0A',
                                                                      'fontsize':14,
                                                                      'fontcolor':'#ffffff',
                                                                      'cellregion':'0,0,0,0',
                                                                      'width':20
                                                                   },
                                                                  {
                                                                      'title':'统计日期',
                                                                      'align':'center',
                                                                       'bgcolor':'#2556C9',
                                                                      'fontsize':14,
                                                                      'fontcolor':'#C96725',
                                                                      'cellregion':'0,0,1,1',
                                                                      'width':80
                                                                 },
                                                                    {
                                                                      'title':'后台预约',
                                                                      'align':'center',
                                                                      'fontsize':14,
                                                                      'cellregion':'0,0,2,2',
                                                                      'width':50
                                                                 }, {
                                                                      'title':'在线咨询',
                                                                      'align':'center',
                                                                      'fontsize':14,
                                                                      'cellregion':'0,0,3,3',
                                                                      'width':50
                                                                 }, {
                                                                      'title':'电话咨询',
                                                                      'align':'center',
                                                                      'fontsize':14,
                                                                      'cellregion':'0,0,4,4',
                                                                      'width':50
                                                                 }
                                                                    ]
                                                                }
                                                               }";

        /// <summary>
        /// A header two rows tall (rowspan 2). Titles with cellregion
        /// '0,1,c,c' span both rows. '商机阶段' spans columns 2 to 7 and '商机关闭' spans 8 to 10 in row 0,
        /// and the six row-1 titles fill columns 2 to 7 below the first. The header runs to column
        /// 11, past the five data columns. The JSON uses single quotes, and at least
        /// one object has a trailing comma, so the parser that reads it must accept both.
        /// </summary>
        private string TestAdvanceJson = @"{ 'root':{'rowspan':2,'sheetname':'按商机类型分类','defaultwidth':12,'defaultheight':35,'bordercolor':'#ED3C3C','borderstyle':'solid','head':[ {
                                                                      'title':'排序',
                                                                      'align':'center',
                                                                      'bgcolor':'#820C5F',
                                                                      'fontsize':14,
                                                                      'fontcolor':'#FBEC00',
                                                                      'cellregion':'0,1,0,0',
                                                                      'width':30
                                                                   },
                                                                  {
                                                                      'title':'统计日期',
                                                                      'align':'center',
                                                                      'fontsize':14,
                                                                      'cellregion':'0,1,1,1',
                                                                      'width':30
                                                                 },
                                                                   {
                                                                      'title':'商机阶段',
                                                                      'align':'center',
                                                                      'fontsize':14,
                                                                      'width':60,
                                                                      'cellregion':'0,0,2,7'
                                                                 },
                                                                  {
                                                                      'title':'商机关闭',
                                                                      'align':'center',
                                                                      'fontsize':14,
                                                                      'cellregion':'0,0,8,10'
                                                                 },
                                                                    {
                                                                      'title':'合计',
                                                                      'align':'right',
                                                                      'cellregion':'0,1,11,11',
                                                                      'bgcolor':'#FFFFFF',
                                                                      'fontsize':14,
                                                                      'fontcolor':'#DF0B0B'
                                                                 },
                                                                    {
                                                                      'title':'挖掘商机',
                                                                      'align':'center',
                                                                      'fontsize':12,
                                                                      'cellregion':'1,1,2,2'
                                                                 },{
                                                                      'title':'获取认同',
                                                                      'align':'center',
                                                                      'fontsize':12,
                                                                      'cellregion':'1,1,3,3'
                                                                 },{
                                                                      'title':'方案制定',
                                                                      'align':'center',
                                                                      'fontsize':12,
                                                                      'cellregion':'1,1,4,4',
                                                                 },{
                                                                      'title':'问题处理',
                                                                      'align':'center',
                                                                      'fontsize':12,
                                                                      'cellregion':'1,1,5,5'
                                                                 },{
                                                                      'title':'客户促成',
                                                                      'align':'center',
                                                                      'width':10,
                                                                      'fontsize':12,
                                                                      'cellregion':'1,1,6,6'
                                                                 },{
                                                                      'title':'签单处理',
                                                                      'align':'center',
                                                                      'fontsize':12,
                                                                      'cellregion':'1,1,7,7'
                                                                 }
                                                               ]}
                                                               }";

        /// <summary>
        /// A header three rows tall whose cellregion entries cover every cell of rows 0 to 2 and
        /// columns 0 to 11 exactly once. Columns 0, 1 and 11 each span all three rows. In row 0 one
        /// title covers columns 2 to 7 and another covers 8 to 10. Row 1 splits columns 2 to 7 into
        /// 2 to 4 and 5 to 7, while columns 8, 9 and 10 each span rows 1 and 2. Row 2 holds the
        /// single-letter titles A to F in columns 2 to 7. Only columns 0 and 1 set a width, only
        /// column 0 sets colours, and no entry sets align.
        /// </summary>
        private string TestMoreAdvanceJson = @"{ 'root':{'rowspan':3,'sheetname':'按商机类型分类','defaultwidth':12,'defaultheight':35,'head':[ {
                                                                      'title':'排序',
                                                                      'bgcolor':'#FBEC00',
                                                                      'fontsize':14,
                                                                      'fontcolor':'#ffffff',
                                                                      'cellregion':'0,2,0,0',
                                                                      'width':50
                                                                   },
                                                                  {
                                                                      'title':'统计日期',
                                                                      'fontsize':14,
                                                                      'cellregion':'0,2,1,1',
                                                                      'width':50
                                                                 },
                                                                   {
                                                                      'title':'商机阶段',
                                                                      'fontsize':14,
                                                                      'cellregion':'0,0,2,7'
                   
                                                                 },{
                                                                      'title':'商机初级阶段',
                                                                      'fontsize':14,
                                                                      'cellregion':'1,1,2,4'
                                                                 },{
                                                                      'title':'商机高级阶段',
                                                                      'fontsize':14,
                                                                      'cellregion':'1,1,5,7'
                                                                 },
                                                                  {
                                                                      'title':'商机关闭',
                                                                      'fontsize':14,
                                                                      'cellregion':'0,0,8,10'
                                                                 },
                                                                  {
                                                                      'title':'无法促成',
                                                                      'fontsize':12,
                                                                      'fontName':'隶书',
                                                                      'cellregion':'1,2,8,8'
                                                                 },
                                                                    {
                                                                      'title':'重复商机',
                                                                      'fontsize':12,
                                                                      'cellregion':'1,2,9,9'
                                                                 },
                                                                 {
                                                                      'title':'无效商机',
                                                                      'fontsize':12,
                                                                      'cellregion':'1,2,10,10'
                                                                  },
                                                                    {
                                                                      'title':'合计',
                                                                      'fontsize':'14',
                                                                      'cellregion':'0,2,11,11'
                                                                 },
                                                                    {
                                                                      'title':'A',
                                                                      'fontsize':14,
                                                                      'cellregion':'2,2,2,2'
                                                                 },{
                                                                      'title':'B',
                                                                      'fontsize':14,
                                                                      'cellregion':'2,2,3,3'
                                                                 },{
                                                                      'title':'C',
                                                                      'cellregion':'2,2,4,4'
                                                                 },{
                                                                      'title':'D',
                                                                      'cellregion':'2,2,5,5'
                                                                 },{
                                                                      'title':'E',
                                                                      'cellregion':'2,2,6,6'
                                                                 },{
                                                                      'title':'F',
                                                                      'cellregion':'2,2,7,7'
                                                                 }
                                                               ]}
                                                               }";


        /// <summary>
        /// These three fixed rows are the only data Button1_Click exports. Because this is a field
        /// initializer, the list is built again for every page instance, and ASP.NET creates a new
        /// instance for each request, so changes made to it in one request do not reach the next.
        /// SortId runs 1 to 3 in list order, but the dates do not: the first and third rows fall on
        /// 2013-05-08 and the second on 2013-05-09. Convert.ToDateTime parses each date string
        /// using the current culture.
        /// </summary>
        public List<StatisticOpSourceDto> sampleRows = new List<StatisticOpSourceDto>()
        {
            new StatisticOpSourceDto()
            {
                // The counts are listed in the same order as the Column calls in Button1_Click, so
                // the rows read across the sheet as 1, 2013-05-08, 44, 5, 6, then 2, 2013-05-09,
                // 144, 45, 664, then 3, 2013-05-08, 434, 578, 56.
                SortId = 1,
                StatisticDate =Convert.ToDateTime("2013-05-08"),
                HTYY = 44,
                ZXZX =5,
                DHZX = 6
            },
            new StatisticOpSourceDto()
            {
                SortId = 2,
                StatisticDate = Convert.ToDateTime("2013-05-09"),
                HTYY = 144,
                ZXZX = 45,
                DHZX = 664
            },
            new StatisticOpSourceDto()
            {
                SortId = 3,
                StatisticDate = Convert.ToDateTime("2013-05-08"),
                HTYY =434,
                ZXZX = 578,
                DHZX = 56
            }
        };
    }
}
