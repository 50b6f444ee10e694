using System;

namespace GALLEDEX.Kasse.Models
{
    /// <summary>
    /// A product: the id, its number, name and price, the group it belongs to and its tax set.
    /// </summary>
    public class Product
    {
        private int id;
        private int number;
        private String name;
        private float price;
        private int groupId;
        private int taxId;

        /// <summary>
        /// Without a group and a tax set both stay 0.
        /// </summary>
        public Product(int id, int number, String name, float price)
            : this(id, number, name, price, 0, 0)
        {
        }

        public Product(int id, int number, String name, float price, int groupId, int taxId)
        {
            this.id=id;
            this.number=number;
            this.name=name;
            this.price=price;
            this.groupId=groupId;
            this.taxId=taxId;
        }

        public int Id { get { return id; } }
        public int Number { get { return number; } }
        public String Name { get { return name; } }
        public float Price { get { return price; } }
        public int GroupId { get { return groupId; } }
        public int TaxId { get { return taxId; } }

        public override String ToString() { return number + " " + name + " " + price + " €"; }
    }
}
