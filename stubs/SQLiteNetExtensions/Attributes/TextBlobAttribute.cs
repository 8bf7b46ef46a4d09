// Stand-in for SQLiteNetExtensions' TextBlobAttribute (SQLiteNetExtensions.Attributes).
// Marks a property that is stored as JSON text in another string property of the same class.
// It derives from sqlite-net's IgnoreAttribute, so sqlite-net does not map the marked property
// as a column; the extension methods in SQLiteNetExtensions.Extensions and
// SQLiteNetExtensionsAsync.Extensions fill and read the text property.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TextBlobAttribute : IgnoreAttribute
    {
        public TextBlobAttribute(string textProperty)
        {
            TextProperty = textProperty;
        }

        /// <summary>Name of the string property that holds the JSON text.</summary>
        public string TextProperty { get; }
    }
}
