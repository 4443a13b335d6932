/*
 * Keeps an ordered list of ComObject entries whose Index property tracks each entry's list
 * position. Callers see it only through a read-only wrapper. It round-trips the list as XML child
 * elements under a Version attribute. Add and Remove keep Index in step with position, and ReadXml
 * rebuilds the list through Add.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Ied
{
	public class ComTree : IDisposable, IXmlSerializable
	{
		public const int Version = 1;

		private List<ComObject> objects;
		private SolvoZa.ReadOnlyList<ComObject> readOnlyObjects;

		public SolvoZa.ReadOnlyList<ComObject> Objects
		{
			get { return readOnlyObjects; }
		}

		public ComTree()
		{
			objects = new List<ComObject>();
			readOnlyObjects = new SolvoZa.ReadOnlyList<ComObject>(objects); 
		}

		public int IndexOf(ComObject obj)
		{
			return objects.IndexOf(obj);
		}

		public void Add(ComObject obj)
		{
			// Index is the count before appending, so with three objects already held the new one
			// gets Index 3, its list position.
			obj.Index = objects.Count;
			objects.Add(obj);
		}

		public bool Remove(ComObject obj)
		{
			int index = objects.IndexOf(obj);

			// The loop starts at the removed object's own position, so its Index and every later
			// object's Index drop by one, matching their positions after removal.
			if (index != -1)
				for (int i = index; i < objects.Count; ++i)
					objects[i].Index -= 1;

			return objects.Remove(obj);
		}

		public void Clear()
		{
			objects.Clear();
		}

		public void Dispose()
		{
			foreach (ComObject dataPoint in objects)
				dataPoint.Dispose();
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// The version is read before Read moves past the wrapper's start tag, which carries
			// the attribute, and each ComObject is handed it for parsing.
			int domVersion = Convert.ToInt32(reader["Version"]);
			bool isEmpty = reader.IsEmptyElement;
            reader.Read();
			if (isEmpty)
				return;
            // Children named ComObject or ECObject are both accepted; the first other node ends
            // the loop, and ReadEndElement then expects the wrapper's end tag.
            while (reader.MoveToContent() == XmlNodeType.Element && 
                (reader.Name == "ComObject" || reader.Name == "ECObject"))
			{
                ComObject dataPoint = new ComObject();
                dataPoint.ReadXml(reader, domVersion);
				Add(dataPoint);
			}
            reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("Version", Version.ToString(System.Globalization.CultureInfo.InvariantCulture));

			foreach (ComObject dataPoint in objects)
			{
				writer.WriteStartElement("ComObject");
				dataPoint.WriteXml(writer);
				writer.WriteEndElement();
			}
		}
	}
}
