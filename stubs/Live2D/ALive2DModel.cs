// Stand-in for Live2D's model base class live2d.ALive2DModel: keeps the parameter values and parts opacities set on it so that a run can read them back.
using System.Collections.Generic;

namespace live2d
{
	public abstract class ALive2DModel
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly Dictionary<string, float> saved = new Dictionary<string, float>();
		readonly Dictionary<string, float> partsOpacity = new Dictionary<string, float>();

		// A parameter never set reads 0 (the model's own defaults live in the moc data, which is not interpreted).
		public float getParamFloat(string paramID)
		{
			float value;
			return parameters.TryGetValue(paramID, out value) ? value : 0f;
		}

		// weight 1 sets the value; a smaller weight blends it with the current one.
		public void setParamFloat(string paramID, float value, float weight = 1f)
		{
			parameters[paramID] = getParamFloat(paramID) * (1f - weight) + value * weight;
		}

		// Keeps a copy of every parameter, which loadParam brings back.
		public void saveParam()
		{
			saved.Clear();
			foreach (KeyValuePair<string, float> pair in parameters)
			{
				saved[pair.Key] = pair.Value;
			}
		}

		public void loadParam()
		{
			parameters.Clear();
			foreach (KeyValuePair<string, float> pair in saved)
			{
				parameters[pair.Key] = pair.Value;
			}
		}

		public void setPartsOpacity(string partsID, float opacity)
		{
			partsOpacity[partsID] = opacity;
		}
	}
}
