/*
 * Encrypts everything written to it with a symmetric algorithm's encryptor and writes the
 * ciphertext to a wrapped stream, never reading back. Bytes from Write calls are appended to an
 * in-memory block buffer. The private Write pass then pulls them through a fixed read buffer,
 * transforms only whole cipher blocks, writes them out and reports the byte count to
 * ProgressMgr.pSingle. A trailing partial block stays buffered for the next call. Close runs a
 * final pass that zero-pads the last partial block to a full block, and the finalizer calls Close
 * if it has not run.
 */
using System;
using System.IO;

namespace TELVILIO
{
	/// <summary>
	/// Encapsulating class to wrap the stream classes that allow us to do 
	/// symmetric stream encryption.  
	/// </summary>
	public class SymStreamWriter : System.IO.Stream
	{

		private const int READ_BUFFER_SIZE = 1024 * 64;

		/// <summary>
		/// Destination for ciphertext; Close does not close it.
		/// </summary>
		private System.IO.Stream mStream;
		private System.Security.Cryptography.SymmetricAlgorithm mSymAlgorithm;
		private System.Security.Cryptography.ICryptoTransform mEncryptor;
		/// <summary>
		/// Holds plaintext not yet encrypted; between non-final passes it keeps at most one partial
		/// block.
		/// </summary>
		private System.IO.MemoryStream mBlockBuffer;
		/// <summary>
		/// Set by Close so repeat calls and the finalizer skip the final pass.
		/// </summary>
		private bool mDisposed;
		private int mBlockSize;
		private byte [] mReadBuffer;
		private byte [] mCryptBuffer;

		// disallow default constructor so we can do automatic object 
		// disposing with the finalizer
		private SymStreamWriter()
		{
		}

		public override bool CanRead
		{
			get
			{
				return false;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return true;
			}
		}

		public override long Length
		{
			get
			{
				throw new InvalidOperationException("Operation is not supported.");
			}
		}

		public SymStreamWriter(System.IO.Stream stream, System.Security.Cryptography.SymmetricAlgorithm symAlgorithm) 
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
			mSymAlgorithm = symAlgorithm;
			mEncryptor = symAlgorithm.CreateEncryptor();
			mBlockBuffer = new System.IO.MemoryStream();
			// All transforms and buffer sizes work in units of this input block size.
			mBlockSize = mEncryptor.InputBlockSize;

			mReadBuffer = AllocateBlockAlignedBuffer(READ_BUFFER_SIZE);
			mCryptBuffer = AllocateBlockAlignedBuffer(READ_BUFFER_SIZE);
		}

		~SymStreamWriter()
		{
			if (!mDisposed)
			{
				Close();
			}
		}

		/// <summary>
		/// Only flushes the wrapped stream; a partial block still in mBlockBuffer is not written
		/// until Close.
		/// </summary>
		public override void Flush()
		{
			mStream.Flush();
		}

		public override long Position
		{
			get
			{
				throw new InvalidOperationException("Operation is not supported.");
			}
			set
			{
				throw new InvalidOperationException("Operation is not supported.");
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new InvalidOperationException("Operation is not supported.");
		}

		public override void Close()
		{
			if (mDisposed)
			{
				return;
			}

			// Final pass: encrypts any buffered bytes and pads the last partial block.
			Write(null, true);
			mBlockBuffer.Close();
			mDisposed = true;
		}

		private byte[] AllocateBlockAlignedBuffer(int size)
		{
			// Integer division rounds down, e.g. size 65536 with 24-byte blocks gives 2730 * 24 =
			// 65520 bytes, so a full buffer always holds whole blocks.
			byte[] buffer = new byte[size / mBlockSize * mBlockSize];

			return buffer;
		}

		/// <summary>
		/// Fills readBuffer from offset until it is full or the stream returns 0, and returns the
		/// total including offset, e.g. offset 8 plus 100 bytes read gives 108.
		/// </summary>
		private int ArrayBlockRead(System.IO.Stream s, byte[] readBuffer, int offset)
		{
			int totalReadCount = offset;
			int readCount = 0;

			do
			{
				readCount = s.Read(readBuffer, totalReadCount, readBuffer.Length - totalReadCount);
				totalReadCount += readCount;
			}
			while (totalReadCount < readBuffer.Length && readCount > 0);

			return totalReadCount;
		}

		/// <summary>
		/// Encrypts only whole blocks from the start of readBuffer, e.g. count 40 with 16-byte
		/// blocks transforms and returns 32, leaving the 8 tail bytes.
		/// </summary>
		private int AlignedCipherBlocksTransform(byte[] readBuffer, int count, byte[] cryptBuffer)
		{
			int innerBlockCount = count / mBlockSize;

			try
			{
				mEncryptor.TransformBlock(readBuffer, 0, mBlockSize * innerBlockCount, cryptBuffer, 0);
			}
			catch (System.ObjectDisposedException)
			{
			}

			return innerBlockCount * mBlockSize;
		}

		/// <summary>
		/// Zeros the bytes from readCount up to the next block boundary and encrypts that one
		/// block, e.g. readCount 40 with 16-byte blocks zeros bytes 40 to 47 and writes the block
		/// at 32; it always reports one full block.
		/// </summary>
		private int FinalizeWrite(int nonAlignedByteCount, int readCount)
		{
			try
			{
				int bytesToWrite = mBlockSize - nonAlignedByteCount;
				int lastChunkBlocks = readCount / mBlockSize;
				int lastChunckBlockOffset = lastChunkBlocks * mBlockSize;

				for (int i = 0; i < bytesToWrite; i++)
				{
					mReadBuffer[readCount + i] = 0;
				}

				mEncryptor.TransformBlock(mReadBuffer, lastChunckBlockOffset, mBlockSize, mCryptBuffer, 0);
				mStream.Write(mCryptBuffer, 0, mBlockSize);
			}
			catch (System.ObjectDisposedException)
			{
			}

			return mBlockSize;
		}

		/// <summary>
		/// Copies the tail after the last whole block to the start, e.g. count 40 with 16-byte
		/// blocks copies bytes 32..39 to 0..7 and returns 8; the bytes also remain at their old
		/// offset, where FinalizeWrite reads them.
		/// </summary>
		private int MoveNonBlockAlignedBytesFront(byte[] readBuffer, int count)
		{
			int blockCount = count / mBlockSize;
			int nonAlignedByteCount = count % mBlockSize;

			if (nonAlignedByteCount > 0)
			{
				int blockOffset = blockCount * mBlockSize;

				for (int i = nonAlignedByteCount - 1; i >= 0; i--)
				{
					readBuffer[i] = readBuffer[blockOffset + i]; 
				}
			}

			return nonAlignedByteCount;
		}

		private void Write(System.IO.Stream s, bool finalize)
		{
			int readCount = 0;
			int cryptCount = 0;
			int rest = 0;

			// Rewind so the pass reads the buffered plaintext from its start.
			mBlockBuffer.Seek(0, System.IO.SeekOrigin.Begin);

			// first write data from internal block cache buffer
			do
			{
				// The loop repeats only while a read fills the whole buffer, meaning more buffered
				// data may follow.
				readCount = ArrayBlockRead(mBlockBuffer, mReadBuffer, 0);

				if (readCount >= mBlockSize)
				{
					cryptCount = AlignedCipherBlocksTransform(mReadBuffer, readCount, mCryptBuffer);
					mStream.Write(mCryptBuffer, 0, cryptCount);
					ProgressMgr.pSingle.DoSomeWork(cryptCount);
				}
				else
				{
					cryptCount = 0;
				}
			}
			while (readCount == mReadBuffer.Length);

			rest = MoveNonBlockAlignedBytesFront(mReadBuffer, readCount);

			// then write data from passed in stream
			if (s != null)
			{
				do
				{
					// Reading starts after the rest bytes kept at the front, so they are encrypted
					// ahead of the new data.
					readCount = ArrayBlockRead(s, mReadBuffer, rest);
					rest = 0;
					if (readCount >= mBlockSize)
					{
						cryptCount = AlignedCipherBlocksTransform(mReadBuffer, readCount, mCryptBuffer);
						mStream.Write(mCryptBuffer, 0, cryptCount);
						ProgressMgr.pSingle.DoSomeWork(cryptCount);
					}
					else
					{
						cryptCount = 0;
					}
				}
				while (readCount == mReadBuffer.Length);
				rest = readCount % mBlockSize;
			}

			if (finalize)
			{
				if (rest > 0)
				{
					ProgressMgr.pSingle.DoSomeWork(FinalizeWrite(rest, readCount));
				}
			}
			else
			{
				if (rest > 0)
				{
					// Non-final passes reset the block buffer so it keeps only the unencrypted
					// tail for the next call.
					mBlockBuffer.SetLength(0);
					mBlockBuffer.Write(mReadBuffer, cryptCount, rest);
				}
				else
				{
					mBlockBuffer.SetLength(0);
				}
			}
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			// Input is appended to the block buffer first, then a pass encrypts every whole block
			// available.
			mBlockBuffer.Write(buffer, offset, count);
			Write(null);
		}

		/// <summary>
		/// Encrypts the buffered bytes and then the whole of s, read until a short read, without
		/// finalizing.
		/// </summary>
		public void Write(System.IO.Stream s)
		{
			Write(s, false);
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			throw new InvalidOperationException("Operation is not supported.");
		}

		public override void SetLength(long len)
		{
			throw new InvalidOperationException("Operation is not supported.");
		}
	}
}
