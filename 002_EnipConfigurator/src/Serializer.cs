/*
 * XML helpers around XmlSerializer that write an object to a file and read a typed object back,
 * reporting any failure as false or null instead of throwing.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace EnipConfigurator
{
    public static class Serializer
    {
        /// <summary>
        /// FileMode.Create overwrites an existing file. A non-null target is serialized by its
        /// runtime type, so a derived instance keeps its own members; null falls back to T.
        /// </summary>
        public static bool Serialize<T>(string path, T target)
            where T : class
        {
            bool result = true;
            FileStream fileStream;
            StreamWriter streamWriter;
            XmlSerializer xmlSerializer;

            try
            {
                fileStream = new FileStream(path, FileMode.Create);
                streamWriter = new StreamWriter(fileStream, Encoding.UTF8);

                xmlSerializer = new XmlSerializer(target == null ? typeof(T) : target.GetType());
                xmlSerializer.Serialize(streamWriter, target);

                streamWriter.Close();
                fileStream.Close();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// With T as object, the runtime-type rule in Serialize&lt;T&gt; still picks the real type.
        /// </summary>
        public static bool Serialize(string path, object target)
        {
            return Serialize<object>(path, target);
        }

        /// <summary>
        /// Returns null for a missing file, unreadable XML or a type mismatch; callers treat null
        /// as not loaded.
        /// </summary>
        public static T Deserialize<T>(string path)
            where T : class
        {
            T result = default(T);
            FileStream fileStream;
            StreamReader streamReader;
            XmlSerializer xmlSerializer;

            try
            {
                fileStream = new FileStream(path, FileMode.Open);
                streamReader = new StreamReader(fileStream);

                xmlSerializer = new XmlSerializer(typeof(T));
                result = (T)xmlSerializer.Deserialize(streamReader);

                streamReader.Close();
                fileStream.Close();
            }
            catch
            {
                result = null;
            }

            return result;
        }
    }
}
