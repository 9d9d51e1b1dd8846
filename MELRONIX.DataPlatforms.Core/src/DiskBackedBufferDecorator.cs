/*
 * Puts an overflow tier in front of another buffer: while the inner buffer holds fewer than
 * capacity undelivered items, writes pass straight through; after that, items are grouped into
 * batches and saved as files on disk. A bounded channel queues the finished batch files, and one
 * background task reads them back into the inner buffer once it has room again. The item counts
 * are shared between the writers, the inner buffer's ItemReady event and the reader task. Files
 * still present in the folder when the object is built are queued again, so buffered data outlives
 * a restart that uses the same path or name.
 */
using System.Threading.Channels;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.Core
{
    /// <summary>
    /// Counts are kept with Interlocked because Write, the event handler, the batch timer and the
    /// reader task can all run on different threads.
    /// </summary>
    public class DiskBackedBufferDecorator<TItem> : IBuffer<TItem>, IDisposable
    {
        private readonly IBuffer<TItem> decoratedBuffer;
        private readonly ILogger logger;
        private readonly int capacity;
        private readonly ISerialiser<TItem[]> serialiser;
        private readonly CancellationTokenSource cancellationTokenSource = new();
        private readonly int batchSize;
        private readonly string diskPath;

        // create a bounded channel of max file queue size
        private readonly Channel<(string filePath, int itemCount)> fileQueue;
        //a file reader task to drain the channel
        private readonly Task fileReaderTask;

        /// <summary>
        /// Items waiting to become a batch file; it is only touched while batchLock is held.
        /// </summary>
        private readonly List<TItem> batchBuffer;
        private readonly object batchLock = new();
        private int writingItemCount; // Number of items in buffer waiting to processed or currently being written to disk
        /// <summary>
        /// Items handed to the inner buffer that have not yet come back through its ItemReady
        /// event: incremented on each inner write and decremented in OnItemReady.
        /// </summary>
        private long currentSize;
        /// <summary>
        /// Last sequence number used in a file name; it starts at the highest number found on disk
        /// so new files sort after recovered ones.
        /// </summary>
        private long fileSequence = 0;
        private bool disposed;
        /// <summary>
        /// Once set, it stays set until the reader task finds nothing queued and nothing batched,
        /// so new items keep going to disk behind older files.
        /// </summary>
        private volatile bool diskMode;
        private CancellationTokenSource? batchTimerCts;

        /// <summary>
        /// Bound of the file channel, i.e. how many batch files can wait to be read before writers
        /// block.
        /// </summary>
        private readonly int maxDiskBatches = 100;
        private readonly int batchTimeMs = 20;

        public DiskBackedBufferDecorator(IBuffer<TItem> decoratedBuffer, ILogger logger, int capacity, ISerialiser<TItem[]> serialiser, string? diskPath = null, int? maxDiskBatches = 100, int? batchTimeMs = 20, string? name = null)
        {
            this.decoratedBuffer = decoratedBuffer;
            this.logger = logger;
            this.capacity = capacity;
            this.serialiser = serialiser;
            // Half the capacity, rounded up: capacity 5 gives 3, capacity 10 gives 5.
            batchSize = (int)Math.Ceiling((double)capacity / 2);
            // With no path, a folder under the temp directory is used, named after name or a new
            // Guid; only a fixed name lets a later instance find the files again.
            this.diskPath = diskPath ?? Path.Combine(Path.GetTempPath(), "buffer-cache/" + (name ?? Guid.NewGuid().ToString()));

            if (maxDiskBatches.HasValue)
            {
                this.maxDiskBatches = maxDiskBatches.Value;
            }

            if (batchTimeMs.HasValue)
            {
                this.batchTimeMs = batchTimeMs.Value;
            }

            if (!Directory.Exists(this.diskPath))
            {
                Directory.CreateDirectory(this.diskPath);
            }

            // The bound makes writers wait in WriteBatchToDiskBlocking when too many files are
            // pending.
            fileQueue = Channel.CreateBounded<(string filePath, int itemCount)>(this.maxDiskBatches);

            // The handler is attached before the reader task starts, so items it writes into the
            // inner buffer are counted down when delivered.
            this.decoratedBuffer.ItemReady += OnItemReady;
            batchBuffer = new List<TItem>(batchSize);

            // order file names lexicographically 
            string[] files = Directory.GetFiles(this.diskPath, "*.batch");
            // Names are zero-padded to 20 digits, so ordinal order equals numeric order and older
            // batches are queued first.
            Array.Sort(files, StringComparer.Ordinal);

            foreach (var fileName in files)
            {
                var header = ExtractHeader(fileName);
                if (long.TryParse(Path.GetFileNameWithoutExtension(fileName), out long fileSeq) && fileSeq > fileSequence)
                {
                    fileSequence = fileSeq;
                }
                // Recovered items are added to the pending count, and disk mode is set, so new
                // writes queue behind them and do not overtake them.
                Interlocked.Add(ref writingItemCount, header.ItemCount);
                fileQueue.Writer.TryWrite((fileName, header.ItemCount));
                diskMode = true;
            }

            // start a task to processFiles()
            fileReaderTask = Task.Run(() => ProcessFiles(cancellationTokenSource.Token), cancellationTokenSource.Token);

            // The inner buffer is started only after recovery and the reader task are set up.
            if (this.decoratedBuffer is IRunnableBuffer<TItem> runnableBuffer)
            {
                runnableBuffer.Run();
            }
        }

        public event EventHandler<TItem>? ItemReady;
        public bool IsEmpty => Count == 0;
        /// <summary>
        /// Sum of the inner buffer's count and the pending disk-item counter.
        /// </summary>
        public long Count => decoratedBuffer.Count + writingItemCount;

        public void SetConsumer(IBufferConsumer<TItem> consumer)
        {
            decoratedBuffer.SetConsumer(consumer);
        }

        public void Stop()
        {
            decoratedBuffer.Stop();
        }        

        public void Write(TItem item)
        {
            ObjectDisposedException.ThrowIf(disposed, this);

            // The item goes to disk when disk mode is already on or the inner buffer holds
            // capacity or more undelivered items; for example, with capacity 10 and currentSize
            // 10, the item is batched.
            if(diskMode || Interlocked.Read(ref currentSize) >= capacity )
            {
                diskMode = true;
                lock (batchLock)
                {
                    // The first item of a new batch starts the timer, so a partial batch is
                    // written after batchTimeMs even if it never fills.
                    if (batchBuffer.Count == 0)
                    {
                        StartBatchTimer();
                    }
                    batchBuffer.Add(item);

                    // Flush when batch is full
                    if (batchBuffer.Count >= batchSize)
                    {
                        FlushBatchBuffer();
                    }
                }
            }
            else
            {
                decoratedBuffer.Write(item);
                Interlocked.Increment(ref currentSize);
            }

        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing false path returns at once; a repeated call does nothing because of the
        /// disposed flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (disposed)
            {
                return;
            }

            disposed = true;

            // flush buffered items
            lock (batchLock)
            {
                FlushBatchBuffer();
            }
            //close the file reader channel
            cancellationTokenSource.Cancel();            
            // Cancelling the token ends the reader task with a cancellation, which Wait reports as
            // an AggregateException that is logged here; files not yet read stay on disk for the
            // next instance.
            try
            {
                fileReaderTask.Wait();
            }
            catch (AggregateException e)
            {
                logger.Info($"flush the reader task exception: {e}");
            }
            
            cancellationTokenSource.Dispose();

        }

        /// <summary>
        /// Forwards the inner buffer's item as coming from this decorator and frees one slot in
        /// currentSize, which lets Write and ProcessFiles see room again.
        /// </summary>
        private void OnItemReady(object? sender, TItem item)
        {
            ItemReady?.Invoke(this, item);
            Interlocked.Decrement(ref currentSize);
        }

        /// <summary>
        /// Called under batchLock. It replaces any previous timer, and the delayed flush takes the
        /// lock again, so it cannot write at the same time as a size-triggered flush.
        /// </summary>
        private void StartBatchTimer()
        {
            batchTimerCts?.Cancel();
            batchTimerCts?.Dispose();
            batchTimerCts = new CancellationTokenSource();

            var token = batchTimerCts.Token;

            // If a flush happens first, its Cancel makes the delay throw, and the handler below
            // only logs this.
            _ = Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(batchTimeMs, token);

                    lock (batchLock)
                    {
                        if (batchBuffer.Count > 0)
                        {
                            FlushBatchBuffer();
                        }
                    }
                }
                catch (TaskCanceledException)
                {
                    // Timer was canceled, that's fine
                    logger.Info("the writing to disk buffer task stopped");
                }
            }, token);
        }

        /// <summary>
        /// Caller must hold batchLock; writes the batch, then clears the list and drops the timer
        /// so the next item starts a fresh one.
        /// </summary>
        private void FlushBatchBuffer()
        {
            if (batchBuffer.Count == 0)
            {
                return;
            }

            // flush batch to disk
            WriteBatchToDiskBlocking([.. batchBuffer]);
            batchBuffer.Clear();
            
            batchTimerCts?.Cancel();
            batchTimerCts = null;
        }

        /// <summary>
        /// File layout: an 8-byte header length, the 12-byte header (item count, then UTC ticks),
        /// then the serialised array.
        /// </summary>
        private void WriteBatchToDiskBlocking(TItem[] batch)
        {
                
            long seq = Interlocked.Increment(ref fileSequence);
            // A sequence of 42 becomes "00000000000000000042.batch".
            string fileName = Path.Combine(diskPath, $"{seq:D20}.batch");
            var fileHeader = new FileHeader(batch.Length);
            var headerBytes = fileHeader.Serialize();

            using FileStream fs = new(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
            using var writer = new BinaryWriter(fs);
            
            writer.Write((ulong)headerBytes.Length);
            writer.Write(headerBytes);
            writer.Write(serialiser.Serialize(batch));
            writer.Dispose();

            // Important: only save the filePath to file queue if the write above is succesful. 
            // backpressure locally, wait when the fileQueue is full
            int backoffMs = 5;
            // When the channel is full, the calling thread sleeps with a doubling wait of 5, 10,
            // 20 ms and so on, capped at 500 ms, while still holding batchLock.
            while (!fileQueue.Writer.TryWrite((fileName, fileHeader.ItemCount)))
            {
                Thread.Sleep(backoffMs);
                backoffMs = Math.Min(backoffMs * 2, 500);
            }

        }

        #region background tasks
        /// <summary>
        /// Reads only the length prefix and header, so recovery learns each file's item count
        /// without deserialising the items.
        /// </summary>
        private static FileHeader ExtractHeader(string filePath)
        {
            using FileStream fs = new (filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var reader = new BinaryReader(fs);
            ulong headerLength = reader.ReadUInt64();
            
            return FileHeader.Deserialize(reader.ReadBytes((int)headerLength));            
        }
        /// <summary>
        /// Runs until the token is cancelled; moves batch files into the inner buffer in queue
        /// order.
        /// </summary>
        private async Task ProcessFiles(CancellationToken token)
        {            
            await foreach (var filePathInfo in fileQueue.Reader.ReadAllAsync(token))
            {
                // A batch is loaded only when currentSize is at most capacity minus batchSize:
                // with capacity 10 and batchSize 5, it waits while more than 5 items are
                // undelivered, so a full batch fits.
                while (Interlocked.Read(ref currentSize) > (capacity - batchSize) && !token.IsCancellationRequested)
                {
                    await Task.Delay(10, token);
                }
                if (token.IsCancellationRequested) break;

                try
                {
                    // The pending count drops before the read, so on failure these items are no
                    // longer counted.
                    Interlocked.Add(ref writingItemCount, -1 * filePathInfo.itemCount);
                    byte[] rawdata = ExtractSerialisedData(filePathInfo.filePath);

                    TItem[] batch = serialiser.Deserialize(rawdata);

                    foreach (var item in batch)
                    {
                        decoratedBuffer.Write(item);
                        Interlocked.Increment(ref currentSize);                                                
                    }

                    // The file is deleted only after every item was written to the inner buffer;
                    // on an error it stays on disk and is found again at the next start.
                    File.Delete(filePathInfo.filePath);
                }
                catch (Exception e)
                {
                    logger.Error($"Error processing disk file '{filePathInfo}': {e.Message}");
                }

                // Disk mode ends once no batch is queued or waiting in the batch buffer.
                while (fileQueue.Reader.Count == 0 && !token.IsCancellationRequested)
                {
                    // TryEnter avoids waiting behind a writer that is blocked on the full channel;
                    // if the lock is busy it retries every 10 ms while the queue stays empty.
                    if (Monitor.TryEnter(batchLock))
                    {
                        try
                        {
                            if (batchBuffer.Count == 0 && fileQueue.Reader.Count == 0)
                            {
                                diskMode = false;
                            }
                        }
                        finally
                        {
                            Monitor.Exit(batchLock);
                        }
                        break;
                    }
                    await Task.Delay(10, token);
                }
               
            }

            // reset diskmode
            diskMode = false;
        }
        
        /// <summary>
        /// Returns the bytes after the length prefix and header.
        /// </summary>
        private static byte[] ExtractSerialisedData(string filePath)
        {
            using FileStream fs = new(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var reader = new BinaryReader(fs);

            ulong headerLength = reader.ReadUInt64();
            fs.Seek((long)headerLength, SeekOrigin.Current);

            // For a 120-byte file with a 12-byte header this gives 120 - 8 - 12 = 100 payload
            // bytes.
            var remainingBytes = fs.Length - sizeof(long) - (long)headerLength;
            var bytes = new byte[remainingBytes];
            fs.Read(bytes, 0, bytes.Length);
            return bytes;
        }

        #endregion
        /// <summary>
        /// Fixed 12-byte header: bytes 0–3 hold the item count and bytes 4–11 hold the creation
        /// time as ticks, both in BitConverter's machine byte order.
        /// </summary>
        private struct FileHeader(int itemCount)
        {
            public int ItemCount = itemCount;
            public DateTime CreatedOn= DateTime.UtcNow;
            public byte[] Serialize()
            {
                byte[] data = new byte[12];
                BitConverter.TryWriteBytes(data.AsSpan(0,4), ItemCount);
                BitConverter.TryWriteBytes(data.AsSpan(4,8), CreatedOn.Ticks);

                return data;
            }
            public static FileHeader Deserialize(ReadOnlySpan<byte> data)
            {
                var itemCount = BitConverter.ToInt32(data[..4]);
                var ticks = BitConverter.ToInt64(data.Slice(4, 8));

                FileHeader fileHeader = new ()
                {
                    ItemCount = itemCount,
                    CreatedOn = new DateTime(ticks, DateTimeKind.Utc)
                };
                return fileHeader;

            }
        }

    }

}
