/*
 * Writes a BoxConfig to an XML file and reads it back with one XmlSerializer that is built once
 * for the type and shared by both calls. File.Create replaces an existing file. XML that does not
 * match BoxConfig makes Deserialize throw InvalidOperationException.
 */
using System.IO;
using System.Xml.Serialization;
using Model;

namespace Box2015App.XmlSave
{
    /// <summary>
    /// Saves and loads a whole BoxConfig as an XML file.
    /// </summary>
    public static class XmlImportExport
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(BoxConfig));

        public static void SaveToFile(string filePath, BoxConfig boxConfig)
        {
            using (var stream = File.Create(filePath))
            {
                Serializer.Serialize(stream, boxConfig);
            }
        }

        public static BoxConfig LoadSchemaFromXml(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                return (BoxConfig)Serializer.Deserialize(stream);
            }
        }
    }
}
