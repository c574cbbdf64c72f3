/*
 * Plain row type for the export, holding an order number, a date and three integer values.
 */
using System;

namespace WebApplication1
{
    public class StatisticOpSourceDto
    {
        public int SortId { get; set; }
        public DateTime StatisticDate { get; set; }
        public int DHZX { get; set; }
        public int ZXZX { get; set; }
        public int HTYY { get; set; }
    }
}
