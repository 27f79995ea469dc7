// Stand-in for Live2D's motions (live2d.AMotion, live2d.Live2DMotion): a .mtn motion is read from its text and applies its parameter curves to a model as its time goes on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using live2d.error;

namespace live2d
{
	public abstract class AMotion
	{
		int fadeIn;
		int fadeOut;

		public void setFadeIn(int fadeInMsec)
		{
			fadeIn = fadeInMsec;
		}

		public void setFadeOut(int fadeOutMsec)
		{
			fadeOut = fadeOutMsec;
		}

		public int getFadeIn()
		{
			return fadeIn;
		}

		public int getFadeOut()
		{
			return fadeOut;
		}

		// The length of one play in milliseconds; -1 for a motion that goes on until it is replaced or stopped.
		public virtual int getDurationMSec()
		{
			return -1;
		}

		// Applies the motion at timeMSec after its start, blended with weight (0 to 1).
		public abstract void updateParamExe(ALive2DModel model, long timeMSec, float weight);
	}

	public class Live2DMotion : AMotion
	{
		// Used when the file gives no $fps.
		const float DefaultFps = 30f;

		readonly Dictionary<string, float[]> curves = new Dictionary<string, float[]>();
		float fps = DefaultFps;
		int frameCount;
		bool loop;

		public static Live2DMotion loadMotion(byte[] buf)
		{
			if (buf == null)
			{
				throw new Live2DException("no motion data");
			}
			Live2DMotion motion = new Live2DMotion();
			string text = Encoding.UTF8.GetString(buf).TrimStart('\uFEFF');
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line[0] == '#' || eq < 0)
				{
					continue;
				}
				string key = line.Substring(0, eq).Trim();
				string value = line.Substring(eq + 1).Trim();
				try
				{
					if (key == "$fps")
					{
						motion.fps = float.Parse(value, CultureInfo.InvariantCulture);
					}
					else if (key == "$fadein")
					{
						motion.setFadeIn(int.Parse(value, CultureInfo.InvariantCulture));
					}
					else if (key == "$fadeout")
					{
						motion.setFadeOut(int.Parse(value, CultureInfo.InvariantCulture));
					}
					else if (key[0] != '$')
					{
						float[] frames = Array.ConvertAll(value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), v => float.Parse(v, CultureInfo.InvariantCulture));
						motion.curves[key] = frames;
						motion.frameCount = Math.Max(motion.frameCount, frames.Length);
					}
				}
				catch (FormatException e)
				{
					throw new Live2DException("motion line could not be read: " + line, e);
				}
			}
			if (motion.fps <= 0f)
			{
				throw new Live2DException("motion fps must be positive");
			}
			return motion;
		}

		public void setLoop(bool loop)
		{
			this.loop = loop;
		}

		// Each frame lasts 1/fps, so N frames play for N/fps seconds; a motion without frames lasts 0.
		public override int getDurationMSec()
		{
			return loop ? -1 : getLoopDurationMSec();
		}

		public int getLoopDurationMSec()
		{
			return (int)(frameCount * 1000f / fps);
		}

		public override void updateParamExe(ALive2DModel model, long timeMSec, float weight)
		{
			int length = getLoopDurationMSec();
			if (loop && length > 0)
			{
				timeMSec %= length;
			}
			float frame = timeMSec * fps / 1000f;
			foreach (KeyValuePair<string, float[]> curve in curves)
			{
				float[] v = curve.Value;
				if (v.Length == 0)
				{
					continue;
				}
				// Linear between frames, holding the last frame once the curve has ended.
				int i = Math.Min((int)frame, v.Length - 1);
				float value = i + 1 < v.Length ? v[i] + (v[i + 1] - v[i]) * (frame - i) : v[i];
				if (curve.Key.StartsWith("VISIBLE:"))
				{
					model.setPartsOpacity(curve.Key.Substring(8), value);
				}
				else if (!curve.Key.Contains(":"))
				{
					// Other prefixed curves (LAYOUT:) place the drawing, which is not done here.
					model.setParamFloat(curve.Key, value, weight);
				}
			}
		}
	}
}
