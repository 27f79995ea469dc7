// Helper of the CRI stand-ins (no CRI class of its own): reads CRI's "@UTF" tables, which .acb cue sheets and .usm movie headers are made of, so cue and movie lengths come from the files.
using System;
using System.Collections.Generic;
using System.Text;

internal class CriUtfTable
{
	private class Column
	{
		public string name;
		public int type;
		public int constPos = -1;
		public int rowPos = -1;
	}

	private static readonly int[] TypeSizes = { 1, 1, 2, 2, 4, 4, 8, 8, 4, 8, 4, 8 };

	private readonly byte[] bytes;
	private readonly List<Column> columns = new List<Column>();
	private int rowsPos;
	private int stringsPos;
	private int dataPos;
	private int rowWidth;

	public int RowCount { get; private set; }

	private CriUtfTable(byte[] bytes)
	{
		this.bytes = bytes;
	}

	/// <summary>
	/// Reads the table that starts at <paramref name="start"/>; null when there is none or it is cut short.
	/// </summary>
	public static CriUtfTable Read(byte[] bytes, int start)
	{
		if (bytes == null || start < 0 || start + 0x20 > bytes.Length || Encoding.ASCII.GetString(bytes, start, 4) != "@UTF")
		{
			return null;
		}
		try
		{
			var table = new CriUtfTable(bytes);
			int body = start + 8;
			table.rowsPos = body + ReadU16(bytes, start + 0x0A);
			table.stringsPos = body + (int)ReadU32(bytes, start + 0x0C);
			table.dataPos = body + (int)ReadU32(bytes, start + 0x10);
			int columnCount = ReadU16(bytes, start + 0x18);
			table.rowWidth = ReadU16(bytes, start + 0x1A);
			table.RowCount = (int)ReadU32(bytes, start + 0x1C);
			int pos = start + 0x20;
			int rowOffset = 0;
			for (int i = 0; i < columnCount; i++)
			{
				int flags = bytes[pos];
				var column = new Column();
				column.type = flags & 0x0F;
				column.name = table.ReadString((int)ReadU32(bytes, pos + 1));
				pos += 5;
				if (column.type >= TypeSizes.Length)
				{
					return null;
				}
				int size = TypeSizes[column.type];
				if ((flags & 0x20) != 0)
				{
					column.constPos = pos;
					pos += size;
				}
				else if ((flags & 0x40) != 0)
				{
					column.rowPos = rowOffset;
					rowOffset += size;
				}
				table.columns.Add(column);
			}
			if (table.rowsPos + table.rowWidth * table.RowCount > bytes.Length)
			{
				return null;
			}
			return table;
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// A number column of a row as a double, or null when the table has no such column.
	/// </summary>
	public double? GetNumber(int row, string name)
	{
		int pos;
		var column = Find(row, name, out pos);
		if (column == null || column.type > 9)
		{
			return null;
		}
		if (pos < 0)
		{
			return 0;
		}
		switch (column.type)
		{
		case 0: return bytes[pos];
		case 1: return (sbyte)bytes[pos];
		case 2: return ReadU16(bytes, pos);
		case 3: return (short)ReadU16(bytes, pos);
		case 4: return ReadU32(bytes, pos);
		case 5: return (int)ReadU32(bytes, pos);
		case 6: return ((ulong)ReadU32(bytes, pos) << 32) | ReadU32(bytes, pos + 4);
		case 7: return (long)(((ulong)ReadU32(bytes, pos) << 32) | ReadU32(bytes, pos + 4));
		case 8: return BitConverter.Int32BitsToSingle((int)ReadU32(bytes, pos));
		default: return BitConverter.Int64BitsToDouble((long)(((ulong)ReadU32(bytes, pos) << 32) | ReadU32(bytes, pos + 4)));
		}
	}

	/// <summary>
	/// The table stored in a data column of a row (as .acb files nest theirs), or null.
	/// </summary>
	public CriUtfTable GetTable(int row, string name)
	{
		int pos;
		var column = Find(row, name, out pos);
		if (column == null || column.type != 0x0B || pos < 0)
		{
			return null;
		}
		int start = dataPos + (int)ReadU32(bytes, pos);
		return Read(bytes, start);
	}

	private Column Find(int row, string name, out int pos)
	{
		pos = -1;
		if (row < 0 || row >= RowCount)
		{
			return null;
		}
		foreach (var column in columns)
		{
			if (column.name == name)
			{
				if (column.constPos >= 0)
				{
					pos = column.constPos;
				}
				else if (column.rowPos >= 0)
				{
					pos = rowsPos + row * rowWidth + column.rowPos;
				}
				return column;
			}
		}
		return null;
	}

	private string ReadString(int offset)
	{
		int start = stringsPos + offset;
		int end = start;
		while (end < bytes.Length && bytes[end] != 0)
		{
			end++;
		}
		return Encoding.UTF8.GetString(bytes, start, end - start);
	}

	private static int ReadU16(byte[] b, int pos)
	{
		return (b[pos] << 8) | b[pos + 1];
	}

	private static uint ReadU32(byte[] b, int pos)
	{
		return ((uint)b[pos] << 24) | ((uint)b[pos + 1] << 16) | ((uint)b[pos + 2] << 8) | b[pos + 3];
	}
}
