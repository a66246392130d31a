using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Reads and writes one object graph per file with BinaryFormatter.
/// </summary>
public static class DataSerializer
{
    public static T ReadBinaryFile<T>(string filePath)
    {
        using (FileStream stream = File.OpenRead(filePath))
        {
            return (T)new BinaryFormatter().Deserialize(stream);
        }
    }

    public static void WriteBinaryFile(object data, string filePath)
    {
        using (FileStream stream = File.Create(filePath))
        {
            new BinaryFormatter().Serialize(stream, data);
        }
    }
}
