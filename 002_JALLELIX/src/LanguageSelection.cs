/*
 * Fills an NGUI popup list with Localization's known languages, selects the current one, and
 * writes the user's later choice back to Localization.language.
 */
using UnityEngine;

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake() { mList = GetComponent<UIPopupList>(); Refresh(); }
	void Start() { EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; }); }
	public void Refresh ()
    {
        if (mList != null && Localization.knownLanguages != null)
        {
            // Clearing first keeps repeated Refresh calls from duplicating entries.
            mList.Clear();

            for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
                mList.items.Add(Localization.knownLanguages[i]);

            mList.value = Localization.language;
        }
    }
}
