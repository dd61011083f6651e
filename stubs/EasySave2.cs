// Replacement for the Easy Save 2 plug-in: values are written to real files under
// Application.persistentDataPath through ES2Type classes, found by reflection as ES2's generated
// set-up registers them (ES2_AudioClip in the game, ES2_float and ES2_string here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class ES2Type {
	public Type type;
	public byte key;

	protected ES2Type(Type pType) {
		type = pType;
	}

	public abstract void Write(object data, ES2Writer writer);
	public abstract object Read(ES2Reader reader);

	private static Dictionary<Type, ES2Type> types;

	internal static ES2Type For(Type pType) {
		if (types == null) {
			types = new Dictionary<Type, ES2Type>();
			foreach (Type t in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())) {
				if (t.IsSubclassOf(typeof(ES2Type)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) {
					ES2Type es2 = (ES2Type)Activator.CreateInstance(t);
					types[es2.type] = es2;
				}
			}
		}
		ES2Type found;
		if (!types.TryGetValue(pType, out found)) {
			throw new NotSupportedException("ES2 has no type for " + pType);
		}
		return found;
	}
}

public class ES2Writer {
	public BinaryWriter writer { get; private set; }

	public ES2Writer(BinaryWriter pWriter) {
		writer = pWriter;
	}

	public void Write<T>(T[] pArray) {
		ES2Type type = ES2Type.For(typeof(T));
		writer.Write(pArray.Length);
		foreach (T item in pArray) {
			type.Write(item, this);
		}
	}
}

public class ES2Reader {
	public BinaryReader reader { get; private set; }

	public ES2Reader(BinaryReader pReader) {
		reader = pReader;
	}

	public T[] ReadArray<T>(ES2Type pType) {
		T[] array = new T[reader.ReadInt32()];
		for (int i = 0; i < array.Length; i++) {
			array[i] = (T)pType.Read(this);
		}
		return array;
	}
}

public sealed class ES2_float : ES2Type {
	public ES2_float() : base(typeof(float)) { key = 11; }
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((float)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadSingle(); }
}

public sealed class ES2_string : ES2Type {
	public ES2_string() : base(typeof(string)) { key = 14; }
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((string)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadString(); }
}

public static class ES2 {
	/// <summary>
	/// A path with ?tag= is a plain file name here, unlike Easy Save 2, which reads the tag as a
	/// key within the file.
	/// </summary>
	private static string PathOf(string pPath) {
		return Path.Combine(Application.persistentDataPath, pPath);
	}

	public static bool Exists(string pPath) {
		return File.Exists(PathOf(pPath));
	}

	public static void Save<T>(T pData, string pPath) {
		ES2Type type = ES2Type.For(typeof(T));
		using (BinaryWriter writer = new BinaryWriter(File.Create(PathOf(pPath)))) {
			writer.Write(type.key);
			type.Write(pData, new ES2Writer(writer));
		}
	}

	public static T Load<T>(string pPath) {
		ES2Type type = ES2Type.For(typeof(T));
		using (BinaryReader reader = new BinaryReader(File.OpenRead(PathOf(pPath)))) {
			if (reader.ReadByte() != type.key) {
				throw new InvalidDataException(pPath + " does not hold a " + typeof(T).Name);
			}
			return (T)type.Read(new ES2Reader(reader));
		}
	}

	public static void Delete(string pPath) {
		File.Delete(PathOf(pPath));
	}
}
