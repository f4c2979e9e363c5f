using System;
using System.Collections;
using System.IO;
using System.Threading;

/// <summary>
/// Helpers for the code converted from Java: unsigned shifts, sbyte/byte conversions, stream
/// reads, stack traces and a thread wrapper.
/// </summary>
public class SupportClass
{
	/// <summary>Java's &gt;&gt;&gt; on an int.</summary>
	public static int URShift(int number, int bits)
	{
		return (int) (((uint) number) >> bits);
	}

	/// <summary>Java's &gt;&gt;&gt; on a long.</summary>
	public static long URShift(long number, int bits)
	{
		return (long) (((ulong) number) >> bits);
	}

	public static byte[] ToByteArray(sbyte[] sbyteArray)
	{
		if (sbyteArray == null)
			return null;
		byte[] byteArray = new byte[sbyteArray.Length];
		Buffer.BlockCopy(sbyteArray, 0, byteArray, 0, sbyteArray.Length);
		return byteArray;
	}

	/// <summary>Java's String.getBytes(): UTF-8.</summary>
	public static byte[] ToByteArray(string sourceString)
	{
		return System.Text.Encoding.UTF8.GetBytes(sourceString);
	}

	public static sbyte[] ToSByteArray(byte[] byteArray)
	{
		if (byteArray == null)
			return null;
		sbyte[] sbyteArray = new sbyte[byteArray.Length];
		Buffer.BlockCopy(byteArray, 0, sbyteArray, 0, byteArray.Length);
		return sbyteArray;
	}

	/// <summary>Java's new String(bytes): UTF-8.</summary>
	public static char[] ToCharArray(byte[] byteArray)
	{
		return System.Text.Encoding.UTF8.GetChars(byteArray);
	}

	/// <summary>Java's Double.toString: invariant culture, always with a decimal point.</summary>
	public static string DoubleToString(double doubleValue)
	{
		string result = doubleValue.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
		if (result.IndexOf('.') < 0 && result.IndexOf('E') < 0 && !Double.IsNaN(doubleValue) && !Double.IsInfinity(doubleValue))
			result += ".0";
		return result;
	}

	public static void WriteStackTrace(Exception throwable, TextWriter stream)
	{
		if (throwable == null)
			return;
		stream.Write(throwable.StackTrace);
		stream.Flush();
	}

	public static void WriteStackTrace(Exception throwable)
	{
		WriteStackTrace(throwable, Console.Error);
	}

	/// <summary>
	/// Reads up to count bytes into target at start. Returns the number read, or -1 at the end
	/// of the stream (Java's InputStream.read).
	/// </summary>
	public static int ReadInput(Stream sourceStream, sbyte[] target, int start, int count)
	{
		if (target.Length == 0)
			return 0;
		byte[] receiver = new byte[target.Length];
		int bytesRead = sourceStream.Read(receiver, start, count);
		if (bytesRead == 0)
			return -1;
		Buffer.BlockCopy(receiver, start, target, start, bytesRead);
		return bytesRead;
	}

	public static void WriteOutput(Stream destination, sbyte[] data)
	{
		destination.Write(ToByteArray(data), 0, data.Length);
	}

	public static long FileLength(FileInfo file)
	{
		return file.Exists ? file.Length : 0;
	}

	/// <summary>Java's Vector.ensureCapacity.</summary>
	public static void SetCapacity(ArrayList vector, int newCapacity)
	{
		if (newCapacity > vector.Count)
			vector.Capacity = newCapacity;
	}

	/// <summary>Java's AbstractCollection.toString: [a, b, c].</summary>
	public static string CollectionToString(ICollection c)
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder("[");
		bool first = true;
		foreach (object o in c)
		{
			if (!first)
				s.Append(", ");
			first = false;
			if (o is DictionaryEntry)
				s.Append(((DictionaryEntry) o).Key).Append("=").Append(((DictionaryEntry) o).Value);
			else
				s.Append(o == null ? "null" : o.ToString());
		}
		return s.Append("]").ToString();
	}

	/// <summary>Java's collection equality: same elements in order, or same map entries.</summary>
	public class EqualsSupport
	{
		public static bool Equals(ICollection source, ICollection target)
		{
			if (source == target)
				return true;
			if (source == null || target == null || source.Count != target.Count)
				return false;
			if (source is IDictionary && target is IDictionary)
			{
				IDictionary t = (IDictionary) target;
				foreach (DictionaryEntry e in (IDictionary) source)
					if (!t.Contains(e.Key) || !Object.Equals(e.Value, t[e.Key]))
						return false;
				return true;
			}
			IEnumerator a = source.GetEnumerator(), b = target.GetEnumerator();
			while (a.MoveNext() && b.MoveNext())
				if (!Object.Equals(a.Current, b.Current))
					return false;
			return true;
		}
	}

	/// <summary>Java's Thread over a System.Threading.Thread.</summary>
	public class ThreadClass
	{
		private Thread threadField;

		public ThreadClass(ThreadStart start)
		{
			threadField = new Thread(start);
		}

		public ThreadClass(ThreadStart start, string name) : this(start)
		{
			threadField.Name = name;
		}

		public virtual void Start()
		{
			threadField.Start();
		}

		public virtual void Interrupt()
		{
			threadField.Interrupt();
		}

		public ThreadPriority Priority
		{
			set { threadField.Priority = value; }
		}
	}
}
