/*
 * Per-table data that PinController builds from an API pin table: the loaded PinTable plus stage
 * file, camera range and collider settings.
 */
using UnityEngine;

namespace JALLELIX
{
	public class PinTableHolder
	{
		public string StageFile { get; set; }

		public int Type { get; set; }

		public Vector3 Position { get; set; }

		public float Param1 { get; set; }

		public float Param2 { get; set; }

		public float Param3 { get; set; }

		public Vector4 CameraMovableRange { get; set; }

		public PinTable Table { get; set; }
	}
}
