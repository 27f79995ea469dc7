/*
 * Collects message text line by line into one string, adding a newline after each line added.
 */
namespace JALLELIX
{
	/// <summary>
	/// コマンドライン処理クラス
	/// </summary>
	public class CommandLineBase {
		private string mMessage;

		public string Message {
			get { return mMessage; }
		}

		public CommandLineBase() {
			mMessage = string.Empty;
		}

		public virtual void AddMessage(string _mes) {
			mMessage += _mes;
			mMessage += "\n";
		}
	}
}
