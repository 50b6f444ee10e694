/*
 * Pairs a table with a running sum for display: Name shows the table name with its number in
 * parentheses, and Sum appends a euro sign.
 */
using System;

namespace GALLEDEX.Kasse.Models
{
    public class OpenTable
    {
        private Table table;
        private float sum;

        public OpenTable(Table table, float sum)
        {
            this.table = table;
            this.sum = sum;
        }

        public String Name { get { return table.Name + " (" + table.Number + ")"; } }
        public String Sum { get { return sum + " €"; } }
        public float Summe { get { return sum; } }

    }
}
