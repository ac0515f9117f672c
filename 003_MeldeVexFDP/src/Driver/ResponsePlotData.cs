/*
 * Collects a 12-byte plot reply. It can first discard every byte up to and including a '>' prompt.
 */
namespace MeldeVex.FDP.Driver
{
	public sealed class ResponsePlotData : ResponseMessage
	{
		private bool _Skip;

		public ResponsePlotData(bool skip)
			: this(skip, -1)
		{
		}

		public ResponsePlotData(bool skip, int timeout) :
			base(timeout)
		{
			_Skip = skip;
		}

		public override bool AddDataByte(byte datain, byte[] buffer)
		{
			if (_Skip)
			{
				if (datain == '>')
				{
					_Skip = false;
				}
				return false;
			}

			// index is state kept by the base class. Returning true once 12 bytes are stored
			// signals that the message is complete.
			buffer[index++] = datain;
			
			if (index == 12)
			{
				return true;
			}

			return false;

		}
	}
}
