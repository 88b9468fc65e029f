// Stands in for Easy Save 2 (ES2Type, ES2Writer, ES2Reader, ES2TypeManager, ES2_float), as the four
// src/ES2_*.cs serializers call it: plain holders; no ES2 type is registered and nothing is saved.
using System;
using System.IO;
using UnityEngine;

public abstract class ES2Type
{
    public byte key;
    public int hash;
    public Type type;

    public ES2Type(Type type)
    {
        this.type = type;
        hash = type.GetHashCode();
    }

    public abstract void Write(object data, ES2Writer writer);

    public abstract object Read(ES2Reader reader);

    public virtual void Read(ES2Reader reader, object c)
    {
    }

    protected T GetOrCreate<T>() where T : Component
    {
        return new GameObject().AddComponent<T>();
    }
}

public sealed class ES2_float : ES2Type
{
    public ES2_float() : base(typeof(float)) { }

    public override void Write(object data, ES2Writer writer)
    {
        writer.writer.Write((float)data);
    }

    public override object Read(ES2Reader reader)
    {
        return reader.reader.ReadSingle();
    }
}

public class ES2Writer
{
    public BinaryWriter writer;

    public void Write<T>(T param)
    {
    }
}

public class ES2Reader
{
    public BinaryReader reader;

    public T Read<T>()
    {
        return default(T);
    }

    public void Read<T>(ES2Type type, T c)
    {
        type.Read(this, c);
    }

    public T[] ReadArray<T>(ES2Type type)
    {
        return new T[0];
    }
}

public static class ES2TypeManager
{
    public static ES2Type GetES2Type(Type type)
    {
        return null;
    }

    public static ES2Type GetES2Type(int hash)
    {
        return null;
    }
}
