using System;

namespace GALLEDEX.Kasse.Models
{
    /// <summary>
    /// A product group: the id, its number and its name.
    /// </summary>
    public class Group
    {
        private int id;
        private int number;
        private String name;

        public Group(int id, int number, String name)
        {
            this.id=id;
            this.number=number;
            this.name=name;
        }

        public int Id { get { return id; } }
        public int Number { get { return number; } }
        public String Name { get { return name; } }

        public override String ToString() { return number + " " + name; }
    }
}
