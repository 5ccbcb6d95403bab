/*
 * Static helpers around XmlSerializer that turn objects of type T into XML and back, using stream
 * readers and writers, strings, files and byte arrays. They use UTF-8 unless an encoding is
 * passed. Most deserializers read through CreateSafeReader, which builds an XmlReader that refuses
 * DTDs and resolves no external resources. Serializers write into a MemoryStream through a
 * StreamWriter and rewind it before reading the result. Two unrelated helpers convert enums by
 * name and rewrite line breaks.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Selledor.Util
{
    /// <summary>
    /// Serializes or deserialized objects. Convertes enums into others.
    /// </summary>
    public abstract class Serialization
    {
        /// <summary>
        /// This is the default encoding for every overload that takes none. A StreamWriter on a
        /// fresh stream writes its UTF-8 byte order mark first.
        /// </summary>
        private static readonly Encoding ENCODING = Encoding.UTF8;

        /// <summary>
        /// Load an object and all it structure serialized in a stream into the object
        /// result.
        /// </summary>
        public static T DeserializeFromStream<T>(
         StreamReader stream)
        {
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            return (T)SerializerObj.Deserialize(CreateSafeReader(stream));
        }

        public static void SerializeToStream<T>(
            T src, StreamWriter stream)
        {
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            SerializerObj.Serialize(stream, src);
        }

        public static StreamReader SerializeToStream<T>(T src)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, ENCODING);
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            SerializerObj.Serialize(sw, src);
            // The writer stays open and the returned reader wraps the same MemoryStream, so the
            // caller owns the reader, and disposing it releases the data.
            ms.Seek(0, SeekOrigin.Begin);
            return new StreamReader(ms, ENCODING);
        }

        /// <summary>
        /// Load an object and all it structure serialized in a string into the object
        /// result.
        /// </summary>
        public static T DeserializeFromString<T>(
         string src)
        {
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            return (T)SerializerObj.Deserialize(CreateSafeReader(new StringReader(src)));
        }

        /// <summary>
        /// Saves an object and all it structure to a string.
        /// </summary>
        public static string SerializeToString<T>(T src, Encoding encoding)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, encoding);
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            SerializerObj.Serialize(sw, src);
            ms.Seek(0, SeekOrigin.Begin);
            // The reader decodes with the same encoding the writer used, so the bytes written are
            // turned back into the same text.
            return new StreamReader(ms, encoding).ReadToEnd();
        }

        public static string SerializeToString<T>(T src)
        {
            return SerializeToString<T>(src, ENCODING);
        }

        /// <summary>
        /// Load an object and all it structure serialized in a file into the object
        /// result.
        /// </summary>
        public static T DeserializeFromFile<T>(
         string fileName)
        {
            StreamReader reader = new StreamReader(fileName);
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            T result = (T)SerializerObj.Deserialize(CreateSafeReader(reader));
            reader.Close();
            return result;
        }

        public static void SerializeToFile<T>(
           T src, string filenme)
        {
            SerializeToFile<T>(src, filenme, ENCODING);
        }

        public static void SerializeToFile<T>(
            T src, string filenme, Encoding encoding)
        {
            // The false argument overwrites any existing file instead of appending to it.
            StreamWriter sw = new StreamWriter(filenme, false, encoding);
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            SerializerObj.Serialize(sw, src);
            sw.Close();
        }

        public static T DeserializeFromByteArrray<T>(byte[] src)
        {
            MemoryStream stream = new MemoryStream(src);
            StreamReader sr = new StreamReader(stream);
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            return (T)SerializerObj.Deserialize(CreateSafeReader(stream));
        }

        public static byte[] SerializeToByteArray<T>(T src)
        {
            return SerializeToByteArray<T>(src, ENCODING);
        }

        public static byte[] SerializeToByteArray<T>(T src, Encoding encoding)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, encoding);
            XmlSerializer SerializerObj = new XmlSerializer(typeof(T));
            SerializerObj.Serialize(sw, src);
            ms.Seek(0, SeekOrigin.Begin);
            // ToArray copies the whole stream whatever its position, including the byte order mark
            // when the encoding writes one.
            return ms.ToArray();
        }

        /// <summary>
        /// Converts an enums into others if they are compatible.(Same words).
        /// </summary>
        public static TB ConvertEnums<TA, TB>(TA value)
        {
            // Matching is by name and ignores case. A TA value named Red parses as a TB member
            // named red, and a name that TB lacks makes Enum.Parse throw ArgumentException.
            return (TB)Enum.Parse(typeof(TB), value.ToString(), true);
        }

        public static String ReformatMultilineText(String text)
        {
            // Splitting on '\n' and rejoining with AppendLine replaces each '\n' with
            // Environment.NewLine and also adds one after the last piece. For example, "a\nb"
            // becomes "a", newline, "b", newline, and an empty string becomes a single newline.
            String[] lines = text.Split("\n".ToCharArray());
            StringBuilder result = new StringBuilder();

            foreach (string line in lines)
            {
                result.AppendLine(line);
            }

            return result.ToString();
        }

        public static T CloneBySerialization<T>(T value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            MemoryStream stream = new MemoryStream();
            StreamWriter sw = new StreamWriter(stream, ENCODING);
            serializer.Serialize(sw, value);
            stream.Seek(0, SeekOrigin.Begin);
            // This reads the stream directly rather than through CreateSafeReader. The clone is a
            // new object built from the XML, so only what XmlSerializer writes (public fields and
            // read-write properties) carries over.
            return (T)serializer.Deserialize(stream);
        }

        private static XmlReaderSettings CreateSafeSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // Prohibit makes the reader throw XmlException when a DTD appears, and a null resolver
            // stops external resources from being fetched.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return settings;
        }

        private static XmlReader CreateSafeReader(TextReader reader)
        {
            return XmlReader.Create(reader, CreateSafeSettings());
        }

        private static XmlReader CreateSafeReader(Stream stream)
        {
            return XmlReader.Create(stream, CreateSafeSettings());
        }
    }
}
