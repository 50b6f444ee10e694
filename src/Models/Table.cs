using System;

namespace GALLEDEX.Kasse.Models
{
    /// <summary>
    /// A table: the id, its number, its name and a note exposed as Description.
    /// </summary>
    public class Table
    {
        private int id;
        private int number;
        private String name;
        private String description;

        public Table(int id, int number, String name, String description)
        {
            this.id=id;
            this.number=number;
            this.name=name;
            this.description=description;
        }

        public int Id { get { return id; } }
        public int Number { get { return number; } }
        public String Name { get { return name; } }
        public String Description { get { return description; } }

        public override String ToString() { return number + " " + name + " " + description; }
    }
}
