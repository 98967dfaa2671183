/*
 * Holds the records sent in encashment reports: one banknote record and one coin record. Each
 * pairs a terminal ID and a time with a per-denomination count object. The count classes store how
 * many items of each denomination were collected. TotalSumm multiplies each count by the
 * denomination named in the property and adds the products. ToString produces compact text for
 * logging.
 */
using System;

namespace Encashments
{
    public class Encashment
    {
        public virtual EncashmentInfo Money { get; set; }
        public virtual long TerminalID { get; set; }
        public virtual DateTime Time { get; set; }

        public override string ToString()
        {
            // base.ToString() yields the type's full name, so the output starts with it and then
            // adds the terminal and time.
            return base.ToString() + String.Format(" T_ID-{0}, time-{1}", TerminalID, Time);
        }
    }

    public class EncashmentInfo
    {
        public Int32 Money5 { get; set; }
		public Int32 Money10 { get; set; }
		public Int32 Money50 { get; set; }
		public Int32 Money100 { get; set; }
		public Int32 Money500 { get; set; }
		public Int32 Money1000 { get; set; }
		public Int32 Money5000 { get; set; }
        public Int32 Money200 { get; set; }
        public Int32 Money2000 { get; set; }

        public virtual Int32 TotalSumm
        {
            get
            {
                // Each count times its denomination, summed in Int32 arithmetic. For example,
                // Money100 = 3 and Money500 = 2 with the rest 0 gives 300 + 1000 = 1300.
                return Money5 * 5 + Money10 * 10 + Money50 * 50 + Money100 * 100 + Money500 * 500 + Money1000 * 1000 + Money5000 * 5000 + Money200 * 200 + Money2000 * 2000;
            }
        }

        public override string ToString()
        {
            // Lists the counts in declaration order, so 200 and 2000 come after 5000.
            return String.Format("M5-{0}, M10-{1}, M50-{2}, M100-{3}, M500-{4}, M1000-{5}, M5000-{6}, M200-{7}, M2000-{8}", Money5, Money10, Money50, Money100, Money500, Money1000, Money5000, Money200, Money2000);
        }
	}


    

    public class EncashmentCoinInfo
	{
		public Int32 Money1 { get; set; }
		public Int32 Money2 { get; set; }
		public Int32 Money5 { get; set; }
		public Int32 Money10 { get; set; }

		public virtual Int32 TotalSumm
        {
            get
            {
                // For example, Money1 = 4, Money2 = 3, Money10 = 1 and Money5 = 0 gives 4 + 6 + 10
                // = 20.
                return Money1*1 + Money2 * 2 + Money5*5+Money10*10;
            }
        }

        public override string ToString()
        {
            return String.Format("M1-{0}, M2-{1}, M5-{2}, M10-{3}", Money1, Money2, Money5, Money10);
        }
	}

    public class EncashmentCoin
    {
        public virtual EncashmentCoinInfo Money { get; set; }
        public virtual long TerminalID { get; set; }
        public virtual DateTime Time { get; set; }

        public override string ToString()
        {
            // Same layout as Encashment.ToString: full type name, then terminal ID and time.
            return base.ToString() + String.Format(" T_ID-{0}, time-{1}", TerminalID, Time);
        }
    }
}
