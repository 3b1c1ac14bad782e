using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

/// <summary>
/// Reads the markup into a tree of tags. Root is the document element; children and attributes
/// keep document order, and comments and text are skipped.
/// </summary>
public class UTXmlParser
{
    public Tag Root { get; private set; }

    public void Load(string xml)
    {
        var settings = new XmlReaderSettings { XmlResolver = null, IgnoreComments = true };
        var document = new XmlDocument { XmlResolver = null };
        using (var reader = XmlReader.Create(new StringReader(xml), settings))
        {
            document.Load(reader);
        }
        Root = new Tag(document.DocumentElement);
    }

    /// <summary>
    /// First tag with this name, searching depth-first from Root (Root included); null when none.
    /// </summary>
    public Tag FindTag(string name)
    {
        return Root == null ? null : Root.Find(name);
    }

    public class Tag
    {
        private readonly List<Tag> mChildren;
        private readonly List<Attribute> mAttributes;

        internal Tag(XmlElement element)
        {
            Name = element.Name;
            mAttributes = element.Attributes.Cast<XmlAttribute>().Select(a => new Attribute(a.Name, a.Value)).ToList();
            mChildren = element.ChildNodes.OfType<XmlElement>().Select(e => new Tag(e)).ToList();
        }

        public string Name { get; private set; }
        public IEnumerable<Tag> Children { get { return mChildren; } }
        public IEnumerable<Attribute> Attributes { get { return mAttributes; } }

        public Attribute FindAttribute(string name)
        {
            return mAttributes.FirstOrDefault(a => a.Name == name);
        }

        internal Tag Find(string name)
        {
            if (Name == name) { return this; }
            foreach (var child in mChildren)
            {
                var found = child.Find(name);
                if (found != null) { return found; }
            }
            return null;
        }
    }

    public class Attribute
    {
        internal Attribute(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }
}
