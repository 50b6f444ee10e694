/*
 * Holds a tax entry set once in the constructor; the note field is exposed as Name, and
 * TaxToString renders the integer rate with a percent sign, so 19 becomes "19 %".
 */
using System;

namespace GALLEDEX.Kasse.Models
{
    public class Tax
    {
        private int id;
        private String note;
        private int tax;

        public Tax(int id, String note, int tax)
        {
            this.id=id;
            this.note=note;
            this.tax=tax;
        }

        public int Id { get { return id; } }
        public String Name { get { return note; } }
        public int Taxset { get { return tax; } }
        public String TaxToString { get { return tax + " %"; } }
    }
}
