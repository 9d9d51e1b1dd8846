/*
 * Hands batches of byte frames from producers to their readers through one process-wide unbounded
 * channel. Each Buffer instance tags what it stores with its own reader. The static Start loop
 * drains the channel in arrival order and calls each item's reader, so every reader in the process
 * shares a single draining loop. Nothing stored is delivered until Start is running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Channels;
using System.Threading.Tasks;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Core
{
    [ExcludeFromCodeCoverage]
    public class Buffer
    {
        private static bool started;
        private readonly IBufferReader bufferReader;

        public Buffer(IBufferReader bufferReader)
        {
            this.bufferReader = bufferReader;
        }

        public async Task Store(IReadOnlyList<byte[]> data)
        {
            await BufferChannel.Writer.WriteAsync(new BufferedItem(bufferReader, data));
        }

        public static async Task Start()
        {
            // A second call returns at once, so only one drain loop exists.
            if (started)
            {
                return;
            }
            started = true;
            // The outer loop waits for new items, and the inner loop empties everything already
            // queued before it waits again.
            while (await BufferChannel.Reader.WaitToReadAsync())
            {
                while(BufferChannel.Reader.TryRead(out var item))
                    try
                    {
                        // If a reader throws, the exception goes to the console and the loop moves
                        // on to the next item.
                        item.BufferReader.OnMessageReceived(item.Data);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine($"exception:{e}");
                    }
            }
        }

        private static readonly Channel<BufferedItem> BufferChannel = Channel.CreateUnbounded<BufferedItem>();

    }

    [ExcludeFromCodeCoverage]
    internal class BufferedItem
    {
        public readonly IBufferReader BufferReader;
        public readonly IReadOnlyList<byte[]> Data;

        public BufferedItem(IBufferReader bufferReader, IReadOnlyList<byte[]> data)
        {
            BufferReader = bufferReader;
            Data = data;
        }
    }
}
