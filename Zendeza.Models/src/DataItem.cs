/*
 * Holds a title that is set once in the constructor, because the setter is private to the class.
 */
using System.Runtime.CompilerServices;

namespace Zendeza.Models
{
    public class DataItem
    {
        public DataItem(string title)
        {
            Title = title;
        }

        private string _title = default(string);
        public string Title
        {
            get { return _title; }
            private set { _title = value; }
        }
    }
}
