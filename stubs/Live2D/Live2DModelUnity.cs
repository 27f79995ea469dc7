// Stand-in for Live2D's Unity model live2d.Live2DModelUnity: loaded from the bytes of a .moc file, which it keeps as data, with the textures set on it; it deforms and draws nothing.
using System.Collections.Generic;
using live2d.error;
using UnityEngine;

namespace live2d
{
	public class Live2DModelUnity : ALive2DModel
	{
		readonly Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();

		Live2DModelUnity(byte[] mocData)
		{
			MocData = mocData;
		}

		public byte[] MocData { get; private set; }

		public IDictionary<int, Texture2D> Textures
		{
			get { return textures; }
		}

		// A .moc file begins with the letters "moc"; anything else is refused.
		public static Live2DModelUnity loadModel(byte[] buf)
		{
			if (buf == null || buf.Length < 4 || buf[0] != 'm' || buf[1] != 'o' || buf[2] != 'c')
			{
				throw new Live2DException("not a .moc file");
			}
			return new Live2DModelUnity(buf);
		}

		public void setTexture(int no, Texture2D texture)
		{
			textures[no] = texture;
		}

		// Applying the parameters to the meshes: there are no meshes here, the parameters simply stay as set.
		public void update()
		{
		}

		// Draws nothing.
		public void draw()
		{
		}
	}
}
