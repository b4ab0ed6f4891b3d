using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ZALVETIA.Util.Text
{
    public static class Serializer
    {
        /// <summary>
        /// The object's XML without declaration or namespaces, so it can stand inside another file.
        /// </summary>
        public static string XmlSerializerToText(object value)
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            using (StringWriter text = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
                {
                    new XmlSerializer(value.GetType()).Serialize(writer, value, namespaces);
                }
                return text.ToString();
            }
        }

        public static T XmlDeserializerFormFile<T>(string path)
        {
            using (XmlReader reader = XmlReader.Create(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Parses date or time text such as "2010-05-01 10:00:00" or "08:30" (today at 08:30).
        /// </summary>
        public static System.DateTime DateTime(this string text)
        {
            return System.DateTime.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
