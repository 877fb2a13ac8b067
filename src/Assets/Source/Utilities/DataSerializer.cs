using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Assets.Source.Utilities
{
    /// <summary>
    /// Writes and reads save files with BinaryFormatter.
    /// </summary>
    public static class DataSerializer
    {
        public static void WriteToBinaryFile<T>(string filePath, T objectToWrite)
        {
            using (Stream stream = File.Open(filePath, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, objectToWrite);
            }
        }

        /// <summary>
        /// A missing or unreadable file throws.
        /// </summary>
        public static T ReadFromBinaryFile<T>(string filePath)
        {
            using (Stream stream = File.Open(filePath, FileMode.Open))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
