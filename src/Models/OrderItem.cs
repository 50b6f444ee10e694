using System;

namespace GALLEDEX.Kasse.Models
{
    /// <summary>
    /// One line of a bill: a product, how many of it were ordered and their sum.
    /// </summary>
    public class OrderItem
    {
        private Product product;
        private int quantity;
        private float sum;

        public OrderItem(Product product, int quantity, float sum)
        {
            this.product=product;
            this.quantity=quantity;
            this.sum=sum;
        }

        public int ProductId { get { return product.Id; } }
        public int TaxId { get { return product.TaxId; } }
        public float Sum { get { return sum; } }

        public override String ToString() { return quantity + " x " + product.Name + "  " + sum + " €"; }
    }
}
