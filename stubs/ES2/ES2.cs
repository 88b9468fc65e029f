// Stands in for Easy Save 2 (ES2Type, ES2Writer, ES2Reader, ES2TypeManager, ES2_float), as the four
// src/ES2_*.cs serializers call it: the writer and reader write and read their binary stream (ints,
// floats, strings and float arrays as they are; other values through the ES2Type made for their type);
// each ES2Type registers itself with ES2TypeManager by type and hash when it is made.
using System;
using System.Collections.Generic;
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
        ES2TypeManager.Register(this);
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
        switch ((object)param)
        {
            case int i:
                writer.Write(i);
                break;
            case float f:
                writer.Write(f);
                break;
            case string s:
                writer.Write(s);
                break;
            case float[] array:
                writer.Write(array.Length);
                foreach (float f in array)
                {
                    writer.Write(f);
                }
                break;
            default:
                ES2TypeManager.GetES2Type(param.GetType()).Write(param, this);
                break;
        }
    }
}

public class ES2Reader
{
    public BinaryReader reader;

    public T Read<T>()
    {
        if (typeof(T) == typeof(int))
        {
            return (T)(object)reader.ReadInt32();
        }
        if (typeof(T) == typeof(float))
        {
            return (T)(object)reader.ReadSingle();
        }
        if (typeof(T) == typeof(string))
        {
            return (T)(object)reader.ReadString();
        }
        return (T)ES2TypeManager.GetES2Type(typeof(T)).Read(this);
    }

    public void Read<T>(ES2Type type, T c)
    {
        type.Read(this, c);
    }

    public T[] ReadArray<T>(ES2Type type)
    {
        var array = new T[reader.ReadInt32()];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (T)type.Read(this);
        }
        return array;
    }
}

public static class ES2TypeManager
{
    static readonly Dictionary<int, ES2Type> types = new Dictionary<int, ES2Type>();

    internal static void Register(ES2Type es2Type)
    {
        types[es2Type.hash] = es2Type;
    }

    public static ES2Type GetES2Type(Type type)
    {
        return GetES2Type(type.GetHashCode());
    }

    public static ES2Type GetES2Type(int hash)
    {
        ES2Type es2Type;
        return types.TryGetValue(hash, out es2Type) ? es2Type : null;
    }
}
