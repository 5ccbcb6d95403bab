/*
 * Checks that FileServiceWrapper moves a ten-byte file up and back down in chunks of four bytes,
 * through a proxy file service that keeps the bytes in memory.
 */
using System;
using System.IO;
using System.Linq;
using Selledor.Baseline.Files.Common;
using Xunit;

namespace Selledor.Tests.Server
{
    public class FileServiceWrapperTests
    {
        [Fact]
        public void AFileGoesUpAndComesBackInChunks()
        {
            const int chunk = 4;
            byte[] stored = new byte[0];
            var handle = new FileIoHandle(Guid.NewGuid());
            var service = new Fake<IFileService2>((method, args) =>
            {
                switch (method)
                {
                    case "ChunkSize":
                        return chunk;
                    case "WriteFileByChunks":
                        return new WriteResult(DateTime.Now, true, true, handle);
                    case "WriteFileChunk":
                        var data = (byte[])args[2];
                        // Keeps the bytes before the given offset and appends the chunk, so each
                        // write lands at its offset.
                        stored = stored.Take((int)args[1]).Concat(data).ToArray();
                        return new WriteResult(handle, data.Length);
                    case "ReadFileByChunks":
                        // The first read returns the first chunk and the total length; later reads
                        // take one chunk from the given offset.
                        return new ReadResult(DateTime.Now, stored.Take(chunk).ToArray(), handle, stored.Length);
                    default: // ReadFileChunk
                        return new ReadResult(DateTime.Now, stored.Skip((int)args[1]).Take(chunk).ToArray(), handle, stored.Length);
                }
            });
            var wrapper = new FileServiceWrapper(service.Object);
            byte[] contents = Enumerable.Range(1, 10).Select(i => (byte)i).ToArray();
            string local = Path.GetTempFileName(), copy = null;
            try
            {
                File.WriteAllBytes(local, contents);

                Assert.Same(handle, wrapper.SaveFile(local, Guid.NewGuid(), "plan.mpp"));
                Assert.Equal(contents, stored);
                // Ten bytes in chunks of four take three writes: 4, 4 and 2.
                Assert.Equal(3, service.CountOf("WriteFileChunk"));

                copy = wrapper.ReadFile(Guid.NewGuid(), "plan.mpp");
                Assert.Equal(contents, File.ReadAllBytes(copy));
                // The first four bytes come with ReadFileByChunks, so the remaining six need two
                // more reads of 4 and 2.
                Assert.Equal(2, service.CountOf("ReadFileChunk"));
            }
            finally
            {
                File.Delete(local);
                if (copy != null) File.Delete(copy);
            }
        }
    }
}
