// Stand-in for Easy Save 2's ES2Reader (written from the game's calls).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads back, in order, the typed values an ES2Writer saved. Reading past the end or as another
/// type throws.
/// </summary>
public class ES2Reader : IDisposable
{
    private readonly BinaryReader reader;

    private ES2Reader(string file)
    {
        this.reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(ES2.FullPath(file))));
    }

    public static ES2Reader Create(string file)
    {
        return new ES2Reader(file);
    }

    internal bool AtEnd
    {
        get { return this.reader.BaseStream.Position >= this.reader.BaseStream.Length; }
    }

    public T Read<T>()
    {
        object value = this.ReadValue();
        if (!(value is T))
        {
            throw new InvalidCastException("ES2Reader: expected " + typeof(T).Name + ", found " + value.GetType().Name);
        }
        return (T)value;
    }

    internal object ReadValue()
    {
        switch (this.reader.ReadByte())
        {
            case 0: return this.reader.ReadString();
            case 1: return this.reader.ReadInt32();
            case 2: return this.reader.ReadSingle();
            case 3: return this.reader.ReadBoolean();
            case 4: return new Vector3(this.reader.ReadSingle(), this.reader.ReadSingle(), this.reader.ReadSingle());
            default: throw new InvalidDataException("ES2Reader: unknown value type");
        }
    }

    public void Dispose()
    {
        this.reader.Dispose();
    }
}
