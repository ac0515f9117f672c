/*
 * Runs a high-priority thread that reads serial bytes and turns them into replies. For each
 * ResponseMessage taken from Input, Worker applies its read timeout and feeds bytes to
 * AddDataByte. It stops when that returns true, when the read times out or when another error
 * occurs. It then posts the message with _Buffer to the response queue. A RequestClose ends the
 * thread. Bytes already read into _DatainBuffer but not yet used stay there for the next reply,
 * unless that reply is a flush.
 */
using System;
using MeldeVex.Core.Threading;
using System.IO.Ports;
using MeldeVex.Core.Forms;
using MeldeVex.Core;

namespace MeldeVex.FDP.Driver {
  public sealed class ReaderTask: Task {
    SerialPort _Port;
    private byte[] _Buffer = new byte[2000];
    private byte[] _DatainBuffer = new byte[1000];
    /// <summary>
    /// A count of -1 or 0 means nothing is buffered, so the next byte must come from the port.
    /// </summary>
    private int _DatainBufferCount = -1;
    private int _DatainBufferIndex;
    int _ReadTimeout;
    MessageQueue _ResponseMBX;
    private ResponseMessage _ResponseMessage;

    public ReaderTask(SerialPort port, MessageQueue mqResponse)
      : base("Reader") {
      _Port = port;
      // For SerialPort, -1 is an infinite timeout, so reads block until a reply sets another
      // value.
      _ReadTimeout = -1;
      _Port.ReadTimeout = _ReadTimeout;
      _ResponseMBX = mqResponse;
      Thread.Priority = System.Threading.ThreadPriority.Highest;
    }

    protected override void Worker() {
      byte datain = 0;
      while (true) {
        var msg = Input.Wait();
        if (msg is RequestClose) return;
        if (msg != null && msg is ResponseMessage)
          _ResponseMessage = msg as ResponseMessage;
        if (_ReadTimeout != _ResponseMessage.ReadTimeout) {
          _ReadTimeout = _ResponseMessage.ReadTimeout;
          _Port.ReadTimeout = _ReadTimeout;
        }
        while (true) {
          try {
            try {
              if (_ResponseMessage.Flush) {
                // Flush drops everything buffered and replies at once with no data.
                // DiscardInBuffer, as ReadExisting blocks on an empty pseudo-terminal under Mono.
                _Port.DiscardInBuffer();
                _DatainBufferCount = 0;
                _DatainBufferIndex = -1;
                break;
              } else {

                // Takes all bytes already waiting, up to 1000. When none are waiting, ReadByte
                // blocks for a single byte, and its timeout is what ends a silent reply.
                if (_DatainBufferCount <= 0) {
                  _DatainBufferCount = _Port.BytesToRead;
                  if (_DatainBufferCount > _DatainBuffer.Length)
                    _DatainBufferCount = _DatainBuffer.Length;
                  if (_DatainBufferCount > 0) {
                    _Port.Read(_DatainBuffer, 0, _DatainBufferCount);
                    _DatainBufferIndex = 0;
                  }
                  else {
                    _DatainBuffer[0] = (byte)_Port.ReadByte();
                    _DatainBufferCount = 1;
                    _DatainBufferIndex = 0;
                  }
                }
                datain = _DatainBuffer[_DatainBufferIndex];
                _DatainBufferIndex++;
                // Once the last buffered byte is taken, the count goes back to -1 so the next pass
                // refills the buffer.
                if (_DatainBufferCount == _DatainBufferIndex) {
                  _DatainBufferCount = -1;
                  _DatainBufferIndex = 0;
                }
              }
            } catch (System.TimeoutException) {
              if (_ResponseMessage != null)
                _ResponseMessage.Timeout = true;
              break;
            }
            if (_ResponseMessage.AddDataByte(datain, _Buffer)) {
              break;
            }
          } catch (System.Exception) {
            // Any other error, e.g. a read error or a closed port, also ends the reply as failed.
            if (_ResponseMessage != null)
              _ResponseMessage.Timeout = true;
            break;
          }
        }
        // Every reply is handed the same _Buffer array.
        _ResponseMessage.Response = _Buffer;
        _ResponseMBX.Insert(_ResponseMessage);
        _ResponseMessage = null;
      }
    }
  }
}
