/*
 * Collects one length-prefixed block. Until the length arrives, the bytes 0x3e, 0x0d and 0x0a are
 * skipped. The next byte sets the count N and starts a checksum that wraps past 255.
 */
using MeldeVex.Core.Forms;
using MeldeVex.Core;

namespace MeldeVex.FDP.Driver {
  public sealed class ResponseUpload : ResponseMessage {
    private int uploadcount;
    private byte checksum;
    private bool waitingForLength = true;

    public ResponseUpload()
      : base(2000) {
    }


    public override bool AddDataByte(byte datain, byte[] buffer) {
      if (((datain == 0x3e) || (datain == 0x0d) || (datain == 0x0a)) && waitingForLength)
        return false;
      if (waitingForLength) {
        uploadcount = datain;
        checksum = datain;
        waitingForLength = false;
        return false;
      }
      // For N=3, the bytes that bring index to 1, 2 and 3 are added to the checksum. The byte that
      // brings it to 4 is stored but not added; it ends the block and sets up the wait for the
      // next length.
      if (index <= uploadcount + 1) {
        buffer[index++] = datain;
        if (index <= uploadcount) {
          checksum += datain;
        }
        
      }
      if (index == uploadcount + 1) {
        waitingForLength = true;
        return true;
      }


      return false;
    }
  }
}
