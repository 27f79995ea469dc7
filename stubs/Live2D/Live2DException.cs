// Stand-in for Live2D's live2d.error exception: thrown when model, motion or JSON data cannot be read.
using System;

namespace live2d.error
{
	public class Live2DException : Exception
	{
		public Live2DException(string message, Exception inner = null) : base(message, inner)
		{
		}
	}
}
