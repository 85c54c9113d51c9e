/*
 * DTradeSellInfo holds item number, quantity, price and commission; two other classes are empty.
 */
namespace ZGC.Data.Store
{
    public class DTradingSearch { }

    public class DTradeSetting { }

    public class DTradeSellInfo
    {
        public string ItemNr { get; set; }
        public int Qty { get; set; }
        public int Price { get; set; }
        public int Commission { get; set; }
    }
}
