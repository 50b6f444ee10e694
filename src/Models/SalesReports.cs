/*
 * Holds a user name and that user's sales total; both are set once in the constructor and only
 * read through getters.
 */
using System;

namespace GALLEDEX.Kasse.Models
{
    public class SalesReports
    {
        private String userName;
        private float userSaleValue;

        public SalesReports(String userName, float userSaleValue)
        {
            this.userName = userName;
            this.userSaleValue = userSaleValue;
        }

        public String UserName { get { return userName; } }
        public float UserSaleValue { get { return userSaleValue; } }
    }
}
