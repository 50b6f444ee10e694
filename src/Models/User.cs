using System;

namespace GALLEDEX.Kasse.Models
{
    /// <summary>
    /// A staff member: the id, the role (2 opens the Dashboard at login, any other the register),
    /// the login name and the password.
    /// </summary>
    public class User
    {
        private int userId;
        private int role;
        private String userName;
        private String password;

        public User(int userId, int role, String userName, String password)
        {
            this.userId=userId;
            this.role=role;
            this.userName=userName;
            this.password=password;
        }

        public int UserId { get { return userId; } }
        public int Role { get { return role; } }
        public String UserName { get { return userName; } }
        public String Password { get { return password; } }

        public override String ToString() { return userName + " (Rolle " + role + ")"; }
    }
}
