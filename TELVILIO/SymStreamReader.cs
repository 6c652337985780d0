/*
 * Decrypts a cipher stream on the fly. It reads whole blocks from the source, runs them through
 * the decryptor's TransformBlock and hands the plaintext out of an internal buffer. Read(byte[],
 * int, int) refills that buffer only once it is drained, and it asks for no more blocks than the
 * caller wants, rounded up. Read(Stream, long) loops on that Read to copy an exact plaintext
 * length. Every Read reports the bytes it returns to ProgressMgr. Seeking, writing and length
 * queries throw.
 */
using System;
using System.IO;

namespace TELVILIO
{
	/// <summary>
	/// The reading twin of SymStreamWriter: decrypts a zero-padded cipher stream. It reads whole
	/// cipher blocks only, so a record read with Read(Stream, long) leaves the source stream just
	/// past its padded end.
	/// </summary>
	public class SymStreamReader : System.IO.Stream
	{
		private const int READ_BUFFER_SIZE = 1024 * 64;

		private System.IO.Stream mStream;
		private System.Security.Cryptography.ICryptoTransform mDecryptor;
		private int mBlockSize;
		private byte[] mCryptBuffer;
		private byte[] mPlainBuffer;
		private int mPlainOffset;
		private int mPlainCount;

		public SymStreamReader(System.IO.Stream stream, System.Security.Cryptography.SymmetricAlgorithm symAlgorithm)
		{
			if (stream == null)
			{
				throw new ArgumentException("Invalid parameter passed for stream.");
			}

			if (symAlgorithm == null)
			{
				throw new ArgumentException("Invalid parameter passed for symAlgorithm.");
			}

			mStream = stream;
			mDecryptor = symAlgorithm.CreateDecryptor();
			mBlockSize = mDecryptor.InputBlockSize;
			// The buffer size is rounded down to whole blocks: 65536 stays 65536 for 8- or 16-byte
			// blocks, but becomes 65532 for a 12-byte block.
			mCryptBuffer = new byte[READ_BUFFER_SIZE / mBlockSize * mBlockSize];
			mPlainBuffer = new byte[mCryptBuffer.Length];
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }

		public override long Length
		{
			get { throw new InvalidOperationException("Operation is not supported."); }
		}

		public override long Position
		{
			get { throw new InvalidOperationException("Operation is not supported."); }
			set { throw new InvalidOperationException("Operation is not supported."); }
		}

		public override void Flush()
		{
		}

		// Decrypts the next whole blocks, at most enough to cover wanted bytes, into the plain buffer.
		private void FillPlainBuffer(int wanted)
		{
			// The wanted byte count is rounded up to blocks and capped at the buffer. With 16-byte
			// blocks, 20 bytes wanted gives 2 blocks (32 bytes), and 100000 gives 4096 blocks.
			int blocks = Math.Min((wanted + mBlockSize - 1) / mBlockSize, mCryptBuffer.Length / mBlockSize);
			int size = blocks * mBlockSize;
			int readCount = 0;
			int total = 0;

			do
			{
				// The loop repeats because Stream.Read may return fewer bytes than asked; a return
				// of 0 means the source has ended.
				readCount = mStream.Read(mCryptBuffer, total, size - total);
				total += readCount;
			}
			while (total < size && readCount > 0);

			mPlainOffset = 0;
			// Only whole blocks are decrypted. If the source ends after 35 bytes with 16-byte
			// blocks, 32 are transformed and 3 are dropped. Fewer than one block leaves
			// mPlainCount at 0.
			mPlainCount = mDecryptor.TransformBlock(mCryptBuffer, 0, total / mBlockSize * mBlockSize, mPlainBuffer, 0);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int total = 0;

			while (count > 0)
			{
				// Plaintext left over from earlier blocks is served before any more of the source
				// is read.
				if (mPlainCount == 0)
				{
					FillPlainBuffer(count);
					if (mPlainCount == 0)
					{
						// The source has ended, so the call returns a short count, or 0 if nothing
						// was left.
						break;
					}
				}

				int chunk = Math.Min(count, mPlainCount);
				Buffer.BlockCopy(mPlainBuffer, mPlainOffset, buffer, offset, chunk);
				mPlainOffset += chunk;
				mPlainCount -= chunk;
				offset += chunk;
				count -= chunk;
				total += chunk;
			}

			// Called on every Read, even one that returns 0.
			ProgressMgr.pSingle.DoSomeWork(total);
			return total;
		}

		/// <summary>
		/// Decrypts plainSize bytes into outStream, reading their padded length from the source.
		/// </summary>
		public void Read(System.IO.Stream outStream, long plainSize)
		{
			byte[] buffer = new byte[mPlainBuffer.Length];

			while (plainSize > 0)
			{
				// The request never exceeds the buffer, so the int cast is safe. With 16-byte
				// blocks, plainSize 70005 reads 65536 bytes, then 4469 bytes. The second read
				// decrypts 280 blocks (4480 bytes), which puts the source at the padded end.
				int readCount = Read(buffer, 0, (int)Math.Min(buffer.Length, plainSize));
				if (readCount == 0)
				{
					// The source ended before plainSize bytes came out.
					throw new EndOfStreamException();
				}
				outStream.Write(buffer, 0, readCount);
				plainSize -= readCount;
			}
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			throw new InvalidOperationException("Operation is not supported.");
		}

		public override void SetLength(long len)
		{
			throw new InvalidOperationException("Operation is not supported.");
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new InvalidOperationException("Operation is not supported.");
		}
	}
}
