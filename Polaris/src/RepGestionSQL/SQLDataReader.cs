/*
 * Wraps any data reader so that six typed getters convert whatever the column holds, using the
 * invariant culture. Instead of throwing on NULL, they return a default: null for strings, 0 for
 * numbers, false for booleans and DateTime.MinValue for dates. Every other member passes straight
 * to the wrapped reader, including Read, Close and Dispose.
 */
using System;
using System.Data;
using System.Globalization;

namespace RepGestionSQL
{
	// Lecteur des parties : toute valeur se lit en chaîne, NULL donne null (chaîne) ou la valeur par défaut.
	public class SQLDataReader : IDataReader
	{
		/// <summary>
		/// The wrapped reader; this class holds no other state.
		/// </summary>
		private IDataReader _Reader;

		public SQLDataReader(IDataReader Reader)
		{
			_Reader = Reader;
		}

		/// <summary>
		/// A numeric 1.5 gives "1.5" whatever the current culture's decimal separator.
		/// </summary>
		public string GetString(int i)
		{
			return _Reader.IsDBNull(i) ? null : Convert.ToString(_Reader.GetValue(i), CultureInfo.InvariantCulture);
		}

		public decimal GetDecimal(int i)
		{
			return _Reader.IsDBNull(i) ? 0 : Convert.ToDecimal(_Reader.GetValue(i), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Non-zero numbers read as true and 0 as false; a string value must spell true or false.
		/// </summary>
		public bool GetBoolean(int i)
		{
			return !_Reader.IsDBNull(i) && Convert.ToBoolean(_Reader.GetValue(i), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Convert rounds a fractional value to the nearest integer, with ties to even: 3.7 gives 4
		/// and 2.5 gives 2, while a value beyond the Int32 range throws OverflowException.
		/// </summary>
		public int GetInt32(int i)
		{
			return _Reader.IsDBNull(i) ? 0 : Convert.ToInt32(_Reader.GetValue(i), CultureInfo.InvariantCulture);
		}

		public long GetInt64(int i)
		{
			return _Reader.IsDBNull(i) ? 0 : Convert.ToInt64(_Reader.GetValue(i), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A date stored as text is parsed with the invariant culture.
		/// </summary>
		public DateTime GetDateTime(int i)
		{
			return _Reader.IsDBNull(i) ? DateTime.MinValue : Convert.ToDateTime(_Reader.GetValue(i), CultureInfo.InvariantCulture);
		}

		public object this[int i] => _Reader[i];
		public object this[string name] => _Reader[name];
		public int Depth => _Reader.Depth;
		public bool IsClosed => _Reader.IsClosed;
		public int RecordsAffected => _Reader.RecordsAffected;
		public int FieldCount => _Reader.FieldCount;
		public void Close() => _Reader.Close();
		public void Dispose() => _Reader.Dispose();
		public DataTable GetSchemaTable() => _Reader.GetSchemaTable();
		public bool NextResult() => _Reader.NextResult();
		public bool Read() => _Reader.Read();
		public byte GetByte(int i) => _Reader.GetByte(i);
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => _Reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
		public char GetChar(int i) => _Reader.GetChar(i);
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => _Reader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
		public IDataReader GetData(int i) => _Reader.GetData(i);
		public string GetDataTypeName(int i) => _Reader.GetDataTypeName(i);
		public Type GetFieldType(int i) => _Reader.GetFieldType(i);
		public Guid GetGuid(int i) => _Reader.GetGuid(i);
		public short GetInt16(int i) => _Reader.GetInt16(i);
		public double GetDouble(int i) => _Reader.GetDouble(i);
		public float GetFloat(int i) => _Reader.GetFloat(i);
		public string GetName(int i) => _Reader.GetName(i);
		public int GetOrdinal(string name) => _Reader.GetOrdinal(name);
		public object GetValue(int i) => _Reader.GetValue(i);
		public int GetValues(object[] values) => _Reader.GetValues(values);
		public bool IsDBNull(int i) => _Reader.IsDBNull(i);
	}
}
