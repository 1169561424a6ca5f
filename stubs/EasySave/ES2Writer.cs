// Stand-in for Easy Save 2's ES2Writer (written from the game's calls).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes typed values in order into memory; Save puts them in the file (replacing it).
/// Each value is a type code then the value (string, int, float, bool, Vector3).
/// </summary>
public class ES2Writer : IDisposable
{
    public BinaryWriter writer;
    private readonly string file;
    private readonly MemoryStream stream = new MemoryStream();

    private ES2Writer(string file)
    {
        this.file = file;
        this.writer = new BinaryWriter(this.stream);
    }

    public static ES2Writer Create(string file)
    {
        return new ES2Writer(file);
    }

    public void Write<T>(T value)
    {
        this.WriteValue(value);
    }

    internal void WriteValue(object value)
    {
        if (value is string)
        {
            this.writer.Write((byte)0);
            this.writer.Write((string)value);
        }
        else if (value is int)
        {
            this.writer.Write((byte)1);
            this.writer.Write((int)value);
        }
        else if (value is float)
        {
            this.writer.Write((byte)2);
            this.writer.Write((float)value);
        }
        else if (value is bool)
        {
            this.writer.Write((byte)3);
            this.writer.Write((bool)value);
        }
        else if (value is Vector3)
        {
            Vector3 v = (Vector3)value;
            this.writer.Write((byte)4);
            this.writer.Write(v.x);
            this.writer.Write(v.y);
            this.writer.Write(v.z);
        }
        else
        {
            throw new NotSupportedException("ES2Writer: cannot write " + (value == null ? "null" : value.GetType().Name));
        }
    }

    public void Save(bool checkForOverwrite = true)
    {
        this.writer.Flush();
        string path = ES2.FullPath(this.file);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, this.stream.ToArray());
    }

    public void Dispose()
    {
        this.writer.Dispose();
    }
}
