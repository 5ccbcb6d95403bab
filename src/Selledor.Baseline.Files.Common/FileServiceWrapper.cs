/*
 * Copies whole files between local disk and an IFileService2 store, one slice at a time. An upload
 * opens a write handle with WriteFileByChunks. It then sends the local file in slices no larger
 * than the service's chunk size, advancing by the byte count each reply reports. A download takes
 * the first slice and the total length from ReadFileByChunks, then calls ReadFileChunk until that
 * length is covered, writing everything into a new temp file whose path is returned. The chunk
 * size is fetched from the service once and cached until the service is replaced.
 */
using System;
using System.IO;

namespace Selledor.Baseline.Files.Common
{
    public class FileServiceWrapper
    {
        private IFileService2 fileService;
        /// <summary>
        /// A value of zero or less means the chunk size has not been fetched yet.
        /// </summary>
        private int iChunkSize;

        public FileServiceWrapper(IFileService2 fileService)
        {
            this.FileService = fileService;
            this.iChunkSize = -1;
        }

        public IFileService2 FileService
        {
            get { return this.fileService; }
            set
            {
                this.fileService = value;
                // Clears the cache so the chunk size of the newly assigned service is fetched on
                // next use.
                this.iChunkSize = -1;
            }
        }

        private int ChunkSize
        {
            get
            {
                // If the service reports zero or less, nothing is cached and the service is asked
                // again on every access.
                if (this.iChunkSize <= 0)
                    this.iChunkSize = this.FileService.ChunkSize();

                return this.iChunkSize;
            }
        }

        public FileIoHandle SaveFile(string strLocalFileName, Guid portfolioItemId, string strFileServiceFileName)
        {
            return this.SaveFile(strLocalFileName, portfolioItemId, strFileServiceFileName, null);
        }
        /// <summary>
        /// The timestamp is passed straight through, null from the shorter overload; the write is
        /// opened with both overwrite and lock flags set to true.
        /// </summary>
        public FileIoHandle SaveFile(string strLocalFileName, Guid portfolioItemId, string strFileServiceFileName, DateTime? timestamp)
        {
            FileStream readStream = new FileStream(strLocalFileName, FileMode.Open, FileAccess.Read);

            var result = this.FileService.WriteFileByChunks(portfolioItemId, strFileServiceFileName, timestamp, true, true);

            int iRemainingBytes = (int)readStream.Length;
            int iOffset = 0;

            while (iRemainingBytes > 0)
            {
                // Seeking to the acknowledged offset makes the next read resume where the service
                // stopped, even if it accepted fewer bytes than were sent.
                readStream.Seek(iOffset, SeekOrigin.Begin);

                // With a chunk size of 1000 and a 2500-byte file, full acknowledgements produce
                // slices of 1000, 1000 and 500.
                byte[] buffer = new Byte[Math.Min(this.ChunkSize, iRemainingBytes)];
                int iBytesRead = readStream.Read(buffer, 0, buffer.Length);
                // Read can return fewer bytes than asked for, so the buffer is trimmed to send
                // only bytes actually read.
                if (iBytesRead < buffer.Length)
                {
                    byte[] tmp = new byte[iBytesRead];
                    Array.Copy(buffer, 0, tmp, 0, iBytesRead);
                    buffer = tmp;
                }

                // Every slice is sent with the closing flag false; the handle opened above is what
                // the caller gets back.
                var reply = this.FileService.WriteFileChunk(result.Handle, iOffset, buffer, false);
                iRemainingBytes -= reply.Bytes;
                iOffset += reply.Bytes;
            }

            readStream.Close();

            return result.Handle;
        }

        /// <summary>
        /// A null literal converts only to DateTime?, so this binds to the nullable overload.
        /// </summary>
        public string ReadFile(Guid portfolioItemId, string strFileName)
        {
            return this.ReadFile(portfolioItemId, strFileName, null);
        }
        public string ReadFile(Guid portfolioItemId, string strFileName, DateTime timestamp)
        {
            // Without the cast this call would bind to its own overload and recurse.
            return this.ReadFile(portfolioItemId, strFileName, (DateTime?)timestamp);
        }
        public string ReadFile(Guid portfolioItemId, string strFileName, DateTime? timestamp)
        {
            // GetTempFileName creates an empty file that FileMode.Create then truncates; the
            // caller owns the returned file.
            string strLocalFile = Path.GetTempFileName();

            FileStream fsLocalCopy = new FileStream(strLocalFile, FileMode.Create, FileAccess.ReadWrite);

            var result = this.FileService.ReadFileByChunks(portfolioItemId, strFileName, timestamp);

            // The first reply already carries data. For a FileLength of 2500 with 1000 bytes
            // returned, the loop starts at offset 1000 with 1500 bytes left.
            int iOffset = result.FileContents.Length;
            int iRemainingBytes = result.FileLength - result.FileContents.Length;

            fsLocalCopy.Write(result.FileContents, 0, result.FileContents.Length);

            while (iRemainingBytes > 0)
            {
                var reply = this.FileService.ReadFileChunk(result.Handle, iOffset);
                iOffset += reply.FileContents.Length;
                iRemainingBytes -= reply.FileContents.Length;

                fsLocalCopy.Write(reply.FileContents, 0, reply.FileContents.Length);
            }

            fsLocalCopy.Close();

            return strLocalFile;
        }

        /// <summary>
        /// Uses the same loop as the name-based overload, but starts from an existing handle.
        /// </summary>
        public string ReadFile(FileIoHandle fileHandle)
        {
            string strLocalFile = Path.GetTempFileName();

            FileStream fsLocalCopy = new FileStream(strLocalFile, FileMode.Create, FileAccess.ReadWrite);

            var result = this.FileService.ReadFileByChunks(fileHandle);

            int iOffset = result.FileContents.Length;
            int iRemainingBytes = result.FileLength - result.FileContents.Length;

            fsLocalCopy.Write(result.FileContents, 0, result.FileContents.Length);

            while (iRemainingBytes > 0)
            {
                var reply = this.FileService.ReadFileChunk(result.Handle, iOffset);
                iOffset += reply.FileContents.Length;
                iRemainingBytes -= reply.FileContents.Length;

                fsLocalCopy.Write(reply.FileContents, 0, reply.FileContents.Length);
            }

            fsLocalCopy.Close();

            return strLocalFile;
        }
    }
}
