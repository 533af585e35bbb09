// Replaces Easy Save 2 (ES2, ES2Settings, ES2Writer, ES2Reader, ES2Stream): writers put tagged values
// (a type tag before each value, arrays with their length) on a memory stream, readers read them back
// in order, and ES2.Save keeps the bytes under a key as a file in Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public static class ES2
{
    public static void Save(byte[] data, string key)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(PathOf(key), data);
    }

    public static bool Exists(string key)
    {
        return File.Exists(PathOf(key));
    }

    // The game only loads byte arrays.
    public static T[] LoadArray<T>(string key)
    {
        return (T[])(object)File.ReadAllBytes(PathOf(key));
    }

    public static void DeleteDefaultFolder()
    {
        if (Directory.Exists(Application.persistentDataPath))
        {
            Directory.Delete(Application.persistentDataPath, true);
        }
    }

    private static string PathOf(string key)
    {
        return Path.Combine(Application.persistentDataPath, key);
    }

    // The tag of int, float and bool; an array's tag is its element's tag plus ArrayTag.
    internal const byte ArrayTag = 16;

    internal static byte TagOf(Type type)
    {
        if (type == typeof(int)) return 1;
        if (type == typeof(float)) return 2;
        if (type == typeof(bool)) return 3;
        throw new NotSupportedException("ES2 stand-in cannot save " + type);
    }
}

public class ES2Settings
{
    public enum SaveLocation
    {
        Memory
    }

    public SaveLocation saveLocation;
}

public class ES2Stream
{
    internal MemoryStream memoryStream = new MemoryStream();

    public byte[] ReadAllBytes()
    {
        return memoryStream.ToArray();
    }
}

public class ES2Writer : IDisposable
{
    public ES2Stream stream = new ES2Stream();
    private BinaryWriter myWriter;

    public static ES2Writer Create(ES2Settings settings)
    {
        ES2Writer writer = new ES2Writer();
        writer.myWriter = new BinaryWriter(writer.stream.memoryStream);
        return writer;
    }

    public void Write<T>(T value)
    {
        myWriter.Write(ES2.TagOf(typeof(T)));
        WriteValue(value);
    }

    public void Write<T>(T[] array)
    {
        myWriter.Write((byte)(ES2.TagOf(typeof(T)) + ES2.ArrayTag));
        myWriter.Write(array.Length);
        foreach (T value in array)
        {
            WriteValue(value);
        }
    }

    public void Save(bool checkForOverwrite)
    {
        myWriter.Flush();
    }

    public void Dispose()
    {
        myWriter.Dispose();
    }

    private void WriteValue(object value)
    {
        switch (value)
        {
            case int i: myWriter.Write(i); break;
            case float f: myWriter.Write(f); break;
            case bool b: myWriter.Write(b); break;
        }
    }
}

public class ES2Reader : IDisposable
{
    private BinaryReader myReader;

    public static ES2Reader Create(byte[] bytes, ES2Settings settings)
    {
        ES2Reader reader = new ES2Reader();
        reader.myReader = new BinaryReader(new MemoryStream(bytes));
        return reader;
    }

    public T Read<T>()
    {
        ReadTag(ES2.TagOf(typeof(T)));
        return ReadValue<T>();
    }

    public T[] ReadArray<T>()
    {
        ReadTag((byte)(ES2.TagOf(typeof(T)) + ES2.ArrayTag));
        T[] array = new T[myReader.ReadInt32()];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ReadValue<T>();
        }
        return array;
    }

    public void Dispose()
    {
        myReader.Dispose();
    }

    // Reading past the end throws EndOfStreamException; a different type than was written throws here.
    private void ReadTag(byte expected)
    {
        byte tag = myReader.ReadByte();
        if (tag != expected)
        {
            throw new InvalidDataException("ES2: expected type tag " + expected + " but the data holds " + tag);
        }
    }

    private T ReadValue<T>()
    {
        object value;
        if (typeof(T) == typeof(int)) value = myReader.ReadInt32();
        else if (typeof(T) == typeof(float)) value = myReader.ReadSingle();
        else value = myReader.ReadBoolean();
        return (T)value;
    }
}
