/*
 * Posts a user-entered serial code as a SerialCodeInput body and returns an untyped request.
 */
using JALLELIX.Api.Request;

namespace JALLELIX
{
	public class SerialCodeApi : NetworkApi
	{
		protected const string INPUT_SERIAL_CODE = "/serialcode/input";

		public ApiRequest InputSerialCode(string _code)
		{
			SerialCodeInput param = new SerialCodeInput();
			param.serial_code = _code;

			return PostRequest(INPUT_SERIAL_CODE, param);
		}
	}
}
