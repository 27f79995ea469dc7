/*
 * Binds a touch ID to a scenario script, toggles touch, and sets a linked object.
 */
using UnityEngine;

public interface IScriptProperty
{
    void SetTouch(JALLELIX.ScenarioScripts script, int touchid, bool enable = true);
    void SetTouchEnable(bool enable);
    void SetTouchLinkObject(GameObject linkobject, bool clickover = false);
}
