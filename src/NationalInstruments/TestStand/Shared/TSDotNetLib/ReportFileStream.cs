/*
* ReportFileStream.cs
*
* This class provides an implementation of the Stream class for editing files
* in place, so that an entire report file does not have to be read into memory
* before being edited.
*/
using System;
using System.IO;
using System.Text;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib
{
    public class ReportFileStream : Stream
    {
        /// <summary>
        /// This is an in-memory Stream for tests. Two instances can share one buffer holder, so a
        /// resize made through one is seen by the other, while each keeps its own Position.
        /// </summary>
        public class TestMemoryStream : Stream
        {
            public TestMemoryStream(byte[] data)
            {
                // Only the holder's array is replaced. The holder itself stays the one created
                // with this instance.
                mData.mArray = data;
                Position = 0;
            }

            public TestMemoryStream(TestMemoryStream sharedData)
            {
                // The holder object is shared, not the array. Array.Resize swaps the array inside
                // the holder, so both streams keep seeing the same current data.
                mData = sharedData.mData;
                Position = 0;
            }

            public byte[] GetBuffer()
            {
                return mData.mArray;
            }

            public override void Flush()
            {
                return;
            }

            /// <summary>
            /// When more than one byte is available, this returns one byte fewer than it could.
            /// Callers therefore get short reads and must loop, as ForceRead does.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                long sizeToEOF = mData.mArray.Length - Position;
                if (sizeToEOF <= 0)
                {
                    count = 0;
                }
                else
                {
                    // Example: Length 10, Position 4, count 100 gives 6, which the next step
                    // reduces to 5.
                    count = (int)Math.Min(sizeToEOF, count);

                    if (count > 1)
                        --count;

                    Array.Copy(mData.mArray, Position, buffer, offset, count);
                    Position += count;
                }
                return count;
            }

            public override void SetLength(long value)
            {
                // checked makes a length above int.MaxValue throw instead of wrapping. New bytes
                // are zero.
                Array.Resize(ref mData.mArray, checked((int)value));
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                switch (origin)
                {
                    case SeekOrigin.Begin:
                        Position = offset;
                        break;

                    case SeekOrigin.Current:
                        Position = Position + offset;
                        break;

                    case SeekOrigin.End:
                        Position = mData.mArray.Length + offset;
                        break;
                }

                // Seeking past the end grows the buffer with zero bytes, so Position never exceeds
                // Length after a successful seek.
                if (Position < 0)
                {
                    throw new ArgumentException();
                }
                else if (Position > mData.mArray.Length)
                {
                    SetLength(Position);
                }

                return Position;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                long end = Position + count;
                // A write past the end grows the buffer first, so Array.Copy always has room.
                if (end > Length)
                {
                    SetLength(end);
                }

                Array.Copy(buffer, offset, mData.mArray, Position, count);
                Position += count;
            }

            public override long Position
            {
                get;
                set;
            }

            public override long Length
            {
                get
                {
                    return mData.mArray.Length;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return true;
                }
            }

            public override bool CanSeek
            {
                get
                {
                    return true;
                }
            }

            public override bool CanRead
            {
                get
                {
                    return true;
                }
            }

            private class Data
            {
                public byte[] mArray;
            }

            /// <summary>
            /// Each instance gets its own holder unless the sharing constructor replaces it.
            /// </summary>
            private Data mData = new Data();
        }








        /// <summary>
        /// Helper function equivalent to Stream.Read but in the event the requested 
        /// number of bytes are not available right now, it will block until the request
        /// is satisfied. Throws an EndOfStreamException if there is an attempt to read past EOS.
        /// </summary>
        /// <param name="stream"> stream </param>
        /// <param name="array"> array to fill </param>
        /// <param name="offset"> offset in array </param>
        /// <param name="count"> # bytes to read </param>
        private static void ForceRead(Stream stream, byte[] array, int offset, int count)
        {
            // Stream.Read may return fewer bytes than asked for. This loops until count bytes
            // arrive. A zero return means the end of the stream and throws EndOfStreamException.
            int numberOfBytesRead = stream.Read(array, offset, count);
            while (numberOfBytesRead < count)
            {
                int n = stream.Read(array, numberOfBytesRead, count - numberOfBytesRead);
                if (n == 0)
                {
                    throw new EndOfStreamException(
                        "ForceRead() requested " + count + " bytes but only read + " + numberOfBytesRead + ".");
                }
                numberOfBytesRead += n;
            }
        }

        /// <summary>
        /// This allocates the largest array it can, up to the requested size, halving the size
        /// after each failed attempt. Example: 16384, then 8192, then 4096. Callers must therefore
        /// use the returned array's Length rather than the size they asked for. A request below 1
        /// throws.
        /// </summary>
        private byte[] NewByteArrayUpTo(int bytes)
        {
            if (bytes < 1)
            {
                throw new ArgumentOutOfRangeException("Argument bytes, " + bytes + ", must be greater than or equal to 0.");
            }

            byte[] toReturn = null;
            while (toReturn == null)
            {
                try
                {
                    toReturn = new byte[bytes];
                }
                catch (System.Exception e)
                {
                    // This gives up only once even a 1-byte allocation has failed.
                    if (bytes <= 1)
                        throw new OutOfMemoryException("NewByteArrayUpTo() failed to allocate any data.", e);
                }
                bytes /= 2;
            }
            return toReturn;
        }


        private readonly Stream mStream;
        private readonly Stream mTestMemoryStream;
        private readonly string mReportFilePath;
        private readonly Encoding mEncoding;
        private int mBufferSize = 16384;
        private bool mAutoFlush;

        // Threshold beyond which the RightSlideOverlap_Reverse() will be always used instead
        // of RightSlideOverlap_Forward().
        private long mReverseSeekThresholdBytes = 1048576; //1 MB

        // True if an exception is should be thrown instead of calling the Reverse version
        // if the Forward version fails.
        private bool mExceptionOnForwardFail = false;

        public ReportFileStream(string path, FileMode mode, Encoding encoding = null)
        {
            mReportFilePath = path;
            // FileShare.ReadWrite lets the slide and rotate routines open a second, read-only
            // FileStream on the same path while this one is still open.
            mStream = new FileStream(path, mode, FileAccess.ReadWrite, FileShare.ReadWrite);
            // UTF-8 is the default whenever no encoding is given.
            mEncoding = encoding ?? new UTF8Encoding();
        }

        /// <summary>
        /// This is the test-only path. mReportFilePath stays null, so the copy routines read
        /// through mTestMemoryStream, which shares the buffer of ramStream.
        /// </summary>
        private ReportFileStream(TestMemoryStream ramStream, Encoding encoding)
        {
            mStream = ramStream;
            // A second view of the same buffer gives the routines a reader whose position is
            // independent of mStream.
            mTestMemoryStream = new TestMemoryStream(ramStream);
            mEncoding = encoding ?? new UTF8Encoding();
        }

        public static ReportFileStream CreateTestMemoryStreamInstance(TestMemoryStream ramStream,
            Encoding encoding = null)
        {
            return new ReportFileStream(ramStream, encoding);
        }

        //====================================================================
        // Overloaded operators
        //====================================================================
        /// <summary>
        /// Flushes the underlying data.
        /// </summary>
        public override void Flush()
        {
            mStream.Flush();
        }

        /// <summary>
        /// Reads a block of bytes from the underlying data. This is equivalent to the
        /// equally named function in FileStream. 
        /// </summary>
        /// <param name="buffer"> Buffer to be filled. </param>
        /// <param name="offset"> Offset into the buffer. </param>
        /// <param name="count"> Number of bytes to read. </param>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return mStream.Read(buffer, offset, count);
        }

        /// <summary>
        /// Reads a single byte from the underlying data. This is equivalent to the
        /// equally named function in FileStream.
        /// </summary>
        public override int ReadByte()
        {
            return mStream.ReadByte();
        }

        /// <summary>
        /// Sets the length of the file on disk and conditionally flushes the underlying data.
        /// </summary>
        public override void SetLength(long value)
        {
            mStream.SetLength(value);
            if (AutoFlush)
            {
                mStream.Flush();
            }
        }

        /// <summary>
        /// Sets the file position.
        /// </summary>
        /// <param name="offset"> Offset from origin </param>
        /// <param name="origin"> Origin for seek </param>
        /// <returns> Position after the seek </returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            return mStream.Seek(offset, origin);
        }

        /// <summary>
        /// Writes a block of bytes to the file and conditionally flushes the underlying data.
        /// After the data is written, the file position is incremented by count.
        /// </summary>
        /// <param name="buffer"> Buffer containing data </param>
        /// <param name="offset"> Offset to data </param>
        /// <param name="count"> Number of bytes to write </param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            mStream.Write(buffer, offset, count);
            if (AutoFlush)
            {
                mStream.Flush();
            }
        }

        /// <summary>
        /// Writes a single byte to the file and conditionally flushes the underlying data.
        /// </summary>
        public override void WriteByte(byte value)
        {
            mStream.WriteByte(value);
            if (AutoFlush)
            {
                mStream.Flush();
            }
        }

        /// <summary>
        /// Gets or sets the current position of the underlying data.
        /// </summary>
        public override long Position
        {
            get { return mStream.Position; }
            set { mStream.Position = value; }
        }

        /// <summary>
        /// Returns the length of the file in bytes.
        /// </summary>
        public override long Length
        {
            get { return mStream.Length; }
        }

        /// <summary>
        /// Returns true if the file can be written.
        /// </summary>
        public override bool CanWrite
        {
            get { return mStream.CanWrite; }
        }

        /// <summary>
        /// Returns true if seeking within the underlying data is possible.
        /// </summary>
        public override bool CanSeek
        {
            get { return mStream.CanSeek; }
        }

        /// <summary>
        /// Returns true if the file can be read.
        /// </summary>
        public override bool CanRead
        {
            get { return mStream.CanRead; }
        }

        /// <summary>
        /// mStream is always disposed. The extra memory reader exists only in the test instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mTestMemoryStream != null)
                    mTestMemoryStream.Dispose();
                mStream.Dispose();
            }
            base.Dispose(disposing);
        }










        //====================================================================
        // New functions
        //====================================================================
        /// <summary>
        /// Flushes the underlying data and buffers.
        /// </summary>
        /// <param name="flushToDisk"> Also flushes intermediate file buffers to disk if true. </param>
        public void Flush(bool flushToDisk)
        {
            ((FileStream)mStream).Flush(flushToDisk);
        }

        //====================================================================
        // In-place data modification member functions
        //====================================================================
        /// <summary>
        /// Inserts the specified data at a specific position in the file.
        /// </summary>
        /// <param name="offset"> The offset that the data will be inserted at. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="data"> The data that will be inserted. </param>
        public void Insert(long offset, byte[] data)
        {
            // This opens a gap of data.Length bytes at offset, and the write then fills it.
            // Example: inserting "xy" at 2 into "ABCDEF" gives "ABxyCDEF".
            RightShift(offset, data.Length);
            mStream.Seek(offset, SeekOrigin.Begin);
            mStream.Write(data, 0, data.Length);

            if (AutoFlush)
            {
                mStream.Flush();
            }
        }

        /// <summary>
        /// Inserts the specified data at a specific position in the file.
        /// </summary>
        /// <param name="offset"> The offset that the data will be inserted at. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="data"> The data that will be inserted. </param>
        /// <returns> The number of bytes encoded into the specified data. </returns>
        public long Insert(long offset, string data)
        {
            // The returned count is the encoded byte length, which can differ from the string
            // length.
            byte[] encodedData = StringEncoding.GetBytes(data);
            Insert(offset, encodedData);
            return encodedData.Length;
        }

        /// <summary>
        /// Deletes a specified number of bytes from the file.
        /// </summary>
        /// <param name="offset">The offset that deletion will be begin at. The offset
        /// is relative to the starting position of the stream.</param>
        /// <param name="length">The length of the data to be deleted.</param>
        public void Delete(long offset, long length)
        {
            // A negative length is rejected before any data moves.
            CheckUnsigned(length, "length");
            // The tail after the deleted range slides left over it, and the file is then
            // truncated. Example: in a 10-byte file, offset 2 and length 3 copy bytes 5..9 to
            // 2..6, and the length becomes 7.
            ShiftNoOverlap(offset + length, -length);

            if (AutoFlush)
            {
                mStream.Flush();
            }
        }

        /// <summary>
        /// Replaces a specified number of bytes in the file with the specified data. 
        /// </summary>
        /// <param name="offset"> The beginning of where the data will be replaced. 
        /// The offset is relative to the starting position of the stream. </param>
        /// <param name="size"> The required size of the data to be replaced.
        /// This is the number of bytes that will be removed so that the new
        /// data may be inserted. </param>
        /// <param name="data">  The data to be placed in the file. May be a 
        /// different size than that defined by the "size" parameter. </param>
        public void Replace(long offset, long size, byte[] data)
        {
            // The new bytes overwrite the start of the old range, so only the size difference has
            // to be removed or opened. Example: size 5 with 3 new bytes deletes 2 bytes at offset
            // + 3. Size 2 with 5 new bytes opens 3 bytes at offset + 2.
            long sizeDiff = data.Length - size;
            if (sizeDiff < 0)
            {
                Delete(offset + data.Length, -sizeDiff);
            }
            else if (sizeDiff > 0)
            {
                RightShift(offset + size, sizeDiff);
            }
            mStream.Seek(offset, SeekOrigin.Begin);
            mStream.Write(data, 0, data.Length);

            if (AutoFlush)
            {
                mStream.Flush();
            }
        }

        /// <summary>
        /// Replaces a specified number of bytes in the file with the specified data. 
        /// </summary>
        /// <param name="offset"> The beginning of where the data will be replaced. 
        /// The offset is relative to the starting position of the stream. </param>
        /// <param name="size"> The required size of the data to be replaced.
        /// This is the number of bytes that will be removed so that the new
        /// data may be inserted. </param>
        /// <param name="data">  The data to be placed in the file. May be a 
        /// different size than that defined by the "size" parameter. </param>
        /// <returns> The number of bytes encoded into the specified data. </returns>
        public long Replace(long offset, long size, string data)
        {
            byte[] encodedData = StringEncoding.GetBytes(data);
            Replace(offset, size, encodedData);
            return encodedData.Length;
        }

        /// <summary>
        /// This moves a block of data from one offset to another. This can be slow if the 
        /// distance between the current location of the block of data and its final 
        /// location is large.
        /// </summary>
        public void Move(long offset, long newOffset, long bytesToMove)
        {
            // Both offsets and the block end must lie inside the file. Offsets equal to Length are
            // allowed.
            CheckOffset(offset, "offset");
            CheckOffset(newOffset, "newOffset");
            CheckUnsigned(bytesToMove, "bytesToMove");

            long begin = -1;                                 // start of the affected region
            long end = -1;                                   // end of the affected region
            long required = -1;
            long extra = -1;

            // Moving right buffers the block itself, of bytesToMove bytes. Moving left buffers the
            // bytes between newOffset and offset, of -distance bytes, which then move right past
            // the block. Either way, 'extra' is the part BufferedMove must hold in memory.
            long distance = newOffset - offset;
            if( distance >= 0 )
            {
                begin = offset;
                end = newOffset + bytesToMove;
                extra = bytesToMove;
                // Rotate holds two buffers of max(chunk, shift) each, so its memory is twice that
                // figure.
                required = 2 * Math.Max(distance,mBufferSize);
            }
            else
            {
                begin = newOffset;
                end = offset + bytesToMove;
                extra = -distance;
                required = 2 * Math.Max(bytesToMove,mBufferSize);
            }

            // Rotate is chosen only when its two buffers cost less than buffering 'extra'. Example
            // with a 16384-byte buffer: moving 1 MB right by 100 needs 32768 bytes against
            // 1064960, so Rotate is used. Moving 10 bytes by 1000 needs 32768 bytes against 20, so
            // BufferedMove is used.
            long tolerated = extra + Math.Min(mBufferSize, extra);
            if (required < tolerated)
            {
                Rotate(begin, end - begin, distance);
            }
            else
            {
                // Here the buffered part starts at begin and ends at end - extra, which places it
                // right after the slid bytes.
                BufferedMove(begin, end - extra, extra);
            }
            if (AutoFlush)
            {
                mStream.Flush();
            }
        }

        /// <summary>
        /// A simple buffered move. This is not meant to be used outside of this class and is
        /// made visible only for testing purposes. The block is read into memory, the data
        /// between the old and new location is slid over, and the block is written back.
        /// </summary>
        /// <param name="offset"> The offset of the block of bytes that will be moved. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="newOffset"> The final offset of the block of bytes. The newOffset
        /// is relative to the starting position of the stream. </param>
        /// <param name="bytesToMove"> The number of bytes to be moved included in the move. </param>
        private void BufferedMove(long offset, long newOffset, long bytesToMove)
        {
            // This assumes both offsets are within the file. The whole block is held in one array,
            // so its size must fit in an int.
            CheckOffset(offset, "offset");
            CheckOffset(newOffset, "newOffset");
            CheckOffset(offset + bytesToMove, "(offset + bytesToMove)");

            long distance = newOffset - offset;
            if (distance == 0 || bytesToMove == 0)
            {
                return;
            }

            byte[] buf = new byte[bytesToMove];
            mStream.Seek(offset, SeekOrigin.Begin);
            // The block is read out before the slide below overwrites its old location.
            ForceRead(mStream, buf, 0, buf.Length);
            if (distance >= 0)
            {
                // Moving right means the bytes between the block and its destination shift left
                // into the space it leaves.
                SlideNoOverlap(offset + bytesToMove, offset, distance);
            }
            else
            {
                // Moving left means the bytes between the destination and the block shift right by
                // the block length, which may overlap.
                RightSlide(newOffset, newOffset + bytesToMove, -distance);
            }
            // The saved block is written last, into the space the slide has freed.
            mStream.Seek(newOffset, SeekOrigin.Begin);
            mStream.Write(buf, 0, buf.Length);
        }


        /// <summary>
        ///!!!!!!!!!!!!!!!!!!! USED ONLY FOR TESTING PURPOSES -- DO NOT USE !!!!!!!!!!!!!!!!!!!!!!.
        /// </summary>
        public void TEST_BufferedMove(long offset, long newOffset, long bytesToMove)
        {
            BufferedMove(offset, newOffset, bytesToMove);
        }

        /// <summary>
        /// A simple rotate function which is not meant to be used outside of this
        /// class. It can be used for testing the in-place editing and move functionality.
        /// Note: make sure all params of this call are in-bounds.
        /// </summary>
        /// <param name="offset"> The portion of the stream to rotate, beginning at this
        /// point. The offset is relative to the starting position of the stream. </param>
        /// <param name="bytesToRotate"> The length of the block of data to rotate. </param>
        /// <param name="distance"> The distance to rotate the block. A positive value
        /// rotates the data toward the end of the block, while a negative value rotates it
        /// toward the start of the block. </param>
        private void Rotate(long offset, long bytesToRotate, long distance)
        {
            CheckOffset(offset, "begin");
            CheckUnsigned(bytesToRotate, "bytesToRotate");
            long end = offset + bytesToRotate;
            CheckOffset(end, "end");

            if (bytesToRotate <= 1)
            {
                return;
            }

            // The shift is normalised into 0..bytesToRotate-1, so a negative shift becomes the
            // same rotation to the right. Example: length 10 and distance -3 give 7.
            distance %= bytesToRotate;
            if (distance == 0)
            {
                return;
            }
            if (distance < 0)
            {
                distance += bytesToRotate;
            }

            // A chunk at least as large as the shift means each chunk is read before the writes,
            // which trail the reads by the shift, can overwrite it.
            int numBytesRot = (int)Math.Max(mBufferSize, distance);
            long rotations = bytesToRotate / numBytesRot;
            int remainder = (int)(bytesToRotate % numBytesRot);

            byte[] buf1 = new byte[numBytesRot];
            byte[] buf2 = new byte[numBytesRot];
            // This flush must happen first, or the separate reader would see data that mStream has
            // not written yet.
            SynchStreams();
            // A separate reader is used because mStream's position tracks the write cursor.
            // Disposing the memory reader leaves the shared buffer intact.
            using (Stream oldReader = !String.IsNullOrEmpty(mReportFilePath) ?
                (Stream)new FileStream(mReportFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) :
                (Stream)mTestMemoryStream)
            {
                oldReader.Seek(offset, SeekOrigin.Begin);
                mStream.Seek(offset + distance, SeekOrigin.Begin);

                int bytesToRead = (rotations == 0) ? remainder : numBytesRot;
                // This first chunk is read ahead. Each loop pass reads the next chunk before
                // writing the previous one.
                ForceRead(oldReader, buf2, 0, bytesToRead);

                bytesToRead = numBytesRot;
                for (long i = 0; i < rotations; i++)
                {
                    if ((i + 1) == rotations)
                    {
                        bytesToRead = remainder;
                    }
                    ForceRead(oldReader, buf1, 0, bytesToRead);

                    // A write that would pass the end of the region wraps around to its start.
                    // Those bytes were read in the first chunk already.
                    if (mStream.Position + numBytesRot <= end)
                    {
                        mStream.Write(buf2, 0, numBytesRot);
                    }
                    else
                    {
                        int first = (int)(end - mStream.Position);
                        mStream.Write(buf2, 0, first);
                        mStream.Seek(offset, SeekOrigin.Begin);
                        mStream.Write(buf2, first, numBytesRot - first);
                    }

                    byte[] temp = buf1;
                    buf1 = buf2;
                    buf2 = temp;
                }
            }
            // The last remaining bytes may also wrap to the start of the region.
            if (mStream.Position + remainder <= end)
            {
                mStream.Write(buf2, 0, remainder);
            }
            else
            {
                int first = (int)(end - mStream.Position);
                mStream.Write(buf2, 0, first);
                mStream.Seek(offset, SeekOrigin.Begin);
                mStream.Write(buf2, first, remainder - first);
            }
        }

        /// <summary>
        /// A rotate test which is meant to be used only for testing the in-place
        /// editing and move functionality. This will move a block of bytes from one
        /// offset to another, but it accomplishes this by rotating the region that
        /// spans both the old and the new location of the block.
        /// </summary>
        /// <param name="offset"> The offset of the block of bytes that will be moved. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="newOffset"> The final offset of the block of bytes. The newOffset
        /// is relative to the starting position of the stream. </param>
        /// <param name="bytesToMove"> The number of bytes to be moved included in the move. </param>
        public void TEST_RotateMove(long offset, long newOffset, long bytesToMove)
        {
            CheckOffset(offset, "offset");
            CheckOffset(newOffset, "newOffset");
            CheckUnsigned(bytesToMove, "bytesToMove");

            // The rotated region spans from the earlier of the two offsets to the end of the block
            // at the later one.
            long start = Math.Min(offset, newOffset);
            long length = Math.Max(offset, newOffset) + bytesToMove - start;
            long distance = newOffset - offset;
            Rotate(start, length, distance);
        }

        /// <summary>
        /// This shifts the portion of the data after a given offset specified by the 
        /// parameters offset and distance. Pass a negative value for distance to shift                  
        /// data toward the beginning of the file.  Note: this function doesn't allow
        /// for an overlapping shift.
        /// </summary>
        /// <param name="offset"> The offset of the block of data that will be shifted. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="distance"> The distance to shift the data block. </param>
        private void ShiftNoOverlap(long offset, long distance)
        {
            CheckCommonShiftArguments(offset, distance);

            if (distance == 0)
            {
                return;
            }

            // Everything from offset to the current end moves. It is 0 when offset equals Length.
            long bytesToMove = mStream.Length - offset;
            if (distance > 0)
            {
                // A rightward shift is refused unless it moves the tail wholly past its old end.
                if (bytesToMove > distance)
                {
                    throw new ArgumentOutOfRangeException("Parameters lead to overlap.");
                }
                // expand the file first
                mStream.SetLength(mStream.Length + distance);
            }

            if (bytesToMove > 0)
            {
                SlideNoOverlap(offset, offset + distance, bytesToMove);
            }

            // The file is shrunk only after the tail has been copied left, otherwise the source
            // bytes would be cut off first.
            if (distance < 0)
            {
                // shrink the file now
                mStream.SetLength(mStream.Length + distance);
            }
        }

        /// <summary>
        /// This function shifts the portion of the data after a given offset specified by 
        /// the offset. This function can, and does handle the case of overlapping shifts.
        /// </summary>
        /// <param name="offset"> The offset of the block of data that will be shifted. The offset
        /// is relative to the starting position of the stream.</param>
        /// <param name="distance"> 
        /// The number of bytes to move the block of data by. Note: This value should
        /// be nonnegative. 
        /// </param>
        private void RightShift(long offset, long distance)
        {
            CheckOffset(offset, "offset");
            CheckUnsigned(distance, "distance");
            long bytesToMove = mStream.Length - offset;
            // If the shift is at least the tail length, the new place does not overlap the old
            // one. With offset equal to Length, this only extends the file.
            if (distance >= bytesToMove)
            {
                ShiftNoOverlap(offset, distance);
            }
            else
            {
                RightShiftOverlap(offset, distance);
            }
        }

        /// <summary>
        /// This is a version of ShiftNoOverlap that allows as distance parameter
        /// values that might cause overlap, and does the proper handling.
        /// </summary>
        /// <param name="offset"> The portion of the file which will be shifted, beginning at this
        /// point. The offset is relative to the starting position of the stream. </param>
        /// <param name="distance"> The distance to shift. </param>
        private void RightShiftOverlap(long offset, long distance)
        {
            CheckUnsigned(distance, "distance");
            CheckCommonShiftArguments(offset, distance);
            long bytesToMove = mStream.Length - offset;

            if (distance == 0)
            {
                return;
            }

            // The file is grown before sliding, so newOffset + bytesToMove passes CheckOffset
            // inside the slide.
            mStream.SetLength(mStream.Length + distance);
            RightSlideOverlap(offset, offset + distance, bytesToMove);
        }

        /// <summary>
        /// This is not supposed to be called outside of this class. This copies a contiguous
        /// block of bytes from one location in the file to another. If the two locations
        /// overlap, the overlapping version of the slide is used.
        /// </summary>
        /// <param name="offset"> The offset of the block of bytes that will be copied. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="newOffset"> The final offset of the block of bytes. The newOffset
        /// is relative to the starting position of the stream. </param>
        /// <param name="bytesToMove"> The number of bytes to be copied included in the move. </param>
        private void RightSlide(long offset, long newOffset, long bytesToMove)
        {
            CheckOffset(offset, "offset");
            CheckOffset(newOffset, "newOffset");
            CheckUnsigned(bytesToMove, "bytesToMove");

            // A gap of at least the block length means the source and destination do not overlap,
            // so a plain front-to-back copy is used.
            if (newOffset - offset >= bytesToMove)
            {
                SlideNoOverlap(offset, newOffset, bytesToMove);
                return;
            }

            RightSlideOverlap(offset, newOffset, bytesToMove);
        }

        /// <summary>
        /// This is not supposed to be called outside of this class. This moves a contiguous
        /// block of bytes from one location in the file to another. If the two locations
        /// overlap, then the block will be moved to the right only.
        /// </summary>
        /// <param name="offset">The offset of the block of bytes that will be moved. The offset
        /// is relative to the starting position of the stream.</param>
        /// <param name="newOffset">The final offset of the block of bytes. The newOffset
        /// is relative to the starting position of the stream.</param>
        /// <param name="bytesToMove">The number of bytes to be moved included in the move.</param>
        private void RightSlideOverlap(long offset, long newOffset, long bytesToMove)
        {
            // The forward version allocates two buffers, each at least the distance, so its cost
            // is compared as 2 * distance against the threshold. If allocation fails it returns
            // false, and the reverse version then runs.
            bool useReverseSeek = true;

            long distance = newOffset - offset;
            if (2 * distance <= mReverseSeekThresholdBytes)
            {
                useReverseSeek = !RightSlideOverlap_Forward(offset, newOffset, bytesToMove);
            }

            if (useReverseSeek)
            {
                RightSlideOverlap_Reverse(offset, newOffset, bytesToMove);
            }
        }

        /// <summary>
        /// Used only for testing. This function allows testing of the forward vs backward
        /// seeking version of the Slide function.
        /// </summary>
        /// <param name="forward"></param>
        public void TEST_Settings(bool forward)
        {
            // Int64.MaxValue always selects the forward version. -1 never does, because 2 *
            // distance is not negative, so the reverse version always runs. Allocation failures
            // then throw instead of falling back.
            mReverseSeekThresholdBytes = forward ? Int64.MaxValue : -1;
            mExceptionOnForwardFail = true;
        }

        /// <summary>
        /// This is not supposed to be called outside of this class. This moves a contiguous
        /// block of bytes to the right, reading the file from front to back.
        /// </summary>
        /// <param name="offset"> The offset of the block of bytes that will be moved. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="newOffset"> The final offset of the block of bytes. The newOffset
        /// is relative to the starting position of the stream. </param>
        /// <param name="bytesToMove"> The number of bytes to be moved included in the move. </param>
        /// <returns> True if the move was successful, False if the buffers could not be allocated. </returns>
        private bool RightSlideOverlap_Forward(long offset, long newOffset, long bytesToMove)
        {
            CheckUnsigned(bytesToMove, "bytesToMove");
            CheckOffset(offset, "offset");
            CheckOffset(newOffset, "newOffset");
            CheckOffset(offset + bytesToMove, "(offset + bytesToMove)");
            CheckOffset(newOffset + bytesToMove, "(newOffset + bytesToMove)");
            if (newOffset < offset)
            {
                throw new ArgumentOutOfRangeException("Parameter newOffset, " + newOffset + ", must be greater than or equal to offset, " + offset + ".");
            }

            long distance = newOffset - offset;
            if (bytesToMove == 0 || distance == 0)
            {
                return true;
            }

            // Each chunk is at least the distance, so after the read-ahead the reader is always
            // far enough ahead that no write clobbers unread source bytes.
            int numBytesSlide = (int)Math.Max(mBufferSize, distance);
            long slides = bytesToMove / numBytesSlide;
            int remainder = (int)(bytesToMove % numBytesSlide);

            byte[] buf1 = null;
            byte[] buf2 = null;
            try
            {
                buf1 = new byte[numBytesSlide];
                buf2 = new byte[numBytesSlide];
            }
            catch (System.Exception e)
            {
                // This is the fallback signal, unless test settings ask for the exception.
                if (mExceptionOnForwardFail)
                    throw e;
                else
                    return false;
            }

            SynchStreams();
            using (Stream oldReader = !String.IsNullOrEmpty(mReportFilePath) ?
                (Stream)new FileStream(mReportFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) :
                (Stream)mTestMemoryStream)
            {
                oldReader.Seek(offset, SeekOrigin.Begin);
                mStream.Seek(offset + distance, SeekOrigin.Begin);

                int bytesToRead = (slides == 0) ? remainder : numBytesSlide;
                ForceRead(oldReader, buf2, 0, bytesToRead);

                bytesToRead = numBytesSlide;
                for (long i = 0; i < slides; i++)
                {
                    if ((i + 1) == slides)
                    {
                        bytesToRead = remainder;
                    }
                    // The next chunk is read before the previous one is written over its source
                    // area.
                    ForceRead(oldReader, buf1, 0, bytesToRead);
                    mStream.Write(buf2, 0, numBytesSlide);
                    byte[] temp = buf1;
                    buf1 = buf2;
                    buf2 = temp;
                }
            }
            mStream.Write(buf2, 0, remainder);

            return true;
        }

        /// <summary>
        /// This is not supposed to be called outside of this class. This moves a contiguous
        /// block of bytes from one location in the file to another. If the two locations
        /// overlap, then the block will be moved to the right only.
        /// </summary>
        /// <param name="offset"> The offset of the block of bytes that will be moved. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="newOffset"> The final offset of the block of bytes. The newOffset
        /// is relative to the starting position of the stream. </param>
        /// <param name="bytesToMove"> The number of bytes to be moved included in the move. </param>
        private void RightSlideOverlap_Reverse(long offset, long newOffset, long bytesToMove)
        {
            CheckUnsigned(bytesToMove, "bytesToMove");
            CheckOffset(offset, "offset");
            CheckOffset(newOffset, "newOffset");
            CheckOffset(offset + bytesToMove, "(offset + bytesToMove)");
            CheckOffset(newOffset + bytesToMove, "(newOffset + bytesToMove)");
            if (newOffset < offset)
            {
                throw new ArgumentOutOfRangeException("Parameter newOffset, " + newOffset + ", must be greater than or equal to offset, " + offset + ".");
            }

            long distance = newOffset - offset;
            if (bytesToMove == 0 || distance == 0)
            {
                return;
            }

            // Copying starts from the tail and moves toward the front. Each destination is at or
            // after its source, so no unread byte is overwritten, and the buffer may be smaller
            // than the distance.
            byte[] buf = NewByteArrayUpTo((int)Math.Min(mBufferSize, bytesToMove));
            long slides = bytesToMove / buf.Length;
            int remainder = (int)(bytesToMove % buf.Length);

            int bytesToRead = (slides == 0) ? remainder : buf.Length;
            // The first read takes the last chunk of the block, or only the remainder when the
            // block is shorter than the buffer.
            long oldPosition = offset + bytesToMove - bytesToRead;
            long newPosition = newOffset + bytesToMove - bytesToRead;

            SynchStreams();
            using (Stream oldReader = !String.IsNullOrEmpty(mReportFilePath) ?
                (Stream)new FileStream(mReportFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) :
                (Stream)mTestMemoryStream)
            {
                oldReader.Seek(oldPosition, SeekOrigin.Begin);
                ForceRead(oldReader, buf, 0, bytesToRead);

                bytesToRead = buf.Length;
                for (long i = 0; i < slides; i++)
                {
                    if ((i + 1) == slides)
                    {
                        bytesToRead = remainder;
                    }
                    mStream.Seek(newPosition, SeekOrigin.Begin);
                    mStream.Write(buf, 0, buf.Length);
                    // The step back is by the size of the next read, so on the final pass only
                    // 'remainder' bytes, which are already in the buffer, are written at
                    // newPosition.
                    newPosition -= bytesToRead;
                    oldPosition -= bytesToRead;
                    oldReader.Seek(oldPosition, SeekOrigin.Begin);
                    ForceRead(oldReader, buf, 0, bytesToRead);
                }
            }
            mStream.Seek(newPosition, SeekOrigin.Begin);
            mStream.Write(buf, 0, remainder);
        }

        /// <summary>
        /// This is not supposed to be called outside of this class. This moves a contiguous
        /// block of bytes from one location in the file to another. If the two locations
        /// overlap, then an exception will be thrown.
        /// </summary>
        /// <param name="offset"> The offset of the block of bytes that will be moved. The offset
        /// is relative to the starting position of the stream. </param>
        /// <param name="newOffset"> The final offset of the block of bytes. The newOffset
        /// is relative to the starting position of the stream. </param>
        /// <param name="bytesToMove"> The number of bytes to be moved included in the move. </param>
        private void SlideNoOverlap(long offset, long newOffset, long bytesToMove)
        {
            CheckUnsigned(bytesToMove, "bytesToMove");
            CheckOffset(offset, "offset");
            CheckOffset(newOffset, "newOffset");
            CheckOffset(offset + bytesToMove, "(offset + bytesToMove)");
            CheckOffset(newOffset + bytesToMove, "(newOffset + bytesToMove)");

            long distance = newOffset - offset;
            if (distance == 0 || bytesToMove == 0)
            {
                return;
            }

            // Only overlapping rightward copies are rejected. Leftward overlap works with a
            // front-to-back copy, because each chunk is read before the writer, which lags behind,
            // reaches it.
            if (distance > 0 && bytesToMove > distance)
            {
                throw new ArgumentOutOfRangeException("Parameters lead to overlap.");
            }

            // The buffer may be smaller than requested, so the chunk counts use buf.Length.
            byte[] buf = NewByteArrayUpTo((int)Math.Min(mBufferSize, bytesToMove));
            long slides = bytesToMove / buf.Length;
            int remainder = (int)(bytesToMove % buf.Length);

            SynchStreams();
            using (Stream oldReader = !String.IsNullOrEmpty(mReportFilePath) ? 
                (Stream)new FileStream(mReportFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) :
                (Stream)mTestMemoryStream)
            {
                oldReader.Seek(offset, SeekOrigin.Begin);
                mStream.Seek(newOffset, SeekOrigin.Begin);
                // When the block is shorter than one buffer, no loop passes run and only the
                // remainder is read and written.
                int bytesToRead = (slides == 0) ? remainder : buf.Length;
                ForceRead(oldReader, buf, 0, bytesToRead);

                bytesToRead = buf.Length;
                for (long i = 0; i < slides; i++)
                {
                    mStream.Write(buf, 0, buf.Length);
                    if ((i + 1) == slides)
                    {
                        bytesToRead = remainder;
                    }
                    ForceRead(oldReader, buf, 0, bytesToRead);
                }
            }
            mStream.Write(buf, 0, remainder);
        }

        // Parameter checking...
        private void CheckCommonShiftArguments(long offset, long distance)
        {
            CheckOffset(offset, "offset");
            // A leftward shift may not move data before position 0.
            if (distance < 0 && (-distance) > offset)
            {
                throw new ArgumentOutOfRangeException("Values distance, " + distance + ", and offset, " + offset + ",  define a position before the start of the stream.");
            }
        }

        private void CheckOffset(long offset, string varName)
        {
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("Value " + varName + ", " + offset + ", specifies a location before the beginning of the file.");
            }
            // An offset equal to Length is allowed. It is where appends and empty tails start.
            if (offset > mStream.Length)
            {
                throw new ArgumentOutOfRangeException("Value " + varName + ", " + offset + ", is past the end of the file.");
            }
        }

        private void CheckUnsigned(long value, string varName)
        {
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException("Value " + varName + ", " + value + ", must not be negative.");
            }
        }

        //====================================================================
        // Handling of the in-memory container if exists
        //====================================================================
        /// <summary>
        /// Synchs the TestMemoryStream with the file stream. This is called 
        /// before reading through a separate reader stream, so that the reader
        /// sees the data written so far.
        /// </summary>
        private void SynchStreams()
        {
            // This pushes buffered writes to the file or shared buffer, so a separate reader
            // opened afterward reads current bytes.
            mStream.Flush();

            if( mTestMemoryStream != null )
                mTestMemoryStream.Flush();
        }

        //====================================================================
        // Properties & Accessors
        //====================================================================
        /// <summary>
        /// Returns the buffer size being used when buffering operations are performed.
        /// </summary>
        public int BufferSize
        {
            get
            {
                return mBufferSize;
            }
        }

        /// <summary>
        /// Sets the buffer size being used when buffering operations are performed.
        /// </summary>
        public void SetBufferSize(int size)
        {
            // Zero would make the chunk arithmetic divide by zero, so sizes must be positive.
            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException("Argument size, " + size + ", must be greater than 0.");
            }
            mBufferSize = size;
        }

        /// <summary>
        /// Returns the encoding used when writing strings to the file.
        /// </summary>
        public Encoding StringEncoding
        {
            get
            {
                return mEncoding;
            }
        }

        /// <summary>
        /// When true, every public edit and write flushes right after it finishes.
        /// </summary>
        public bool AutoFlush
        {
            get
            {
                return mAutoFlush;
            }
            set
            {
                mAutoFlush = value;
            }
        }

        /// <summary>
        /// This is compared with twice the slide distance. At or below it, the forward slide is
        /// tried first. The default is 1 MB.
        /// </summary>
        public long ReverseSeekThresholdBytes
        {
            get
            {
                return mReverseSeekThresholdBytes;
            }
            set
            {
                mReverseSeekThresholdBytes = value;
            }
        }
    }
}
