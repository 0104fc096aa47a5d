/*
 * A write-only pass-through over another stream: writes, flushes, Length and reading Position go
 * to the wrapped stream, while reading, seeking, resizing and setting Position throw
 * NotSupportedException.
 */
using System.IO;

namespace ralrifen_Systeme.Utilitaire
{
	/// <summary>
	/// No member forwards Close or Dispose, so disposing the wrapper leaves the wrapped stream
	/// open.
	/// </summary>
	public class NonClosingStream : Stream
	{
		private Stream _Stream;

		public NonClosingStream(Stream Stream)
		{
			_Stream = Stream;
		}

		public override bool CanRead => false;
		public override bool CanSeek => false;
		public override bool CanWrite => true;
		public override long Length => _Stream.Length;

		public override long Position
		{
			get { return _Stream.Position; }
			set { throw new System.NotSupportedException(); }
		}

		public override void Flush()
		{
			_Stream.Flush();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			_Stream.Write(buffer, offset, count);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new System.NotSupportedException();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new System.NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new System.NotSupportedException();
		}
	}
}
