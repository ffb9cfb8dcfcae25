/*
 * Contract for drawing a script picker; the chosen method name comes back through the ref
 * argument.
 */
using UnityEngine;

public interface IGUIScriptSelector
{
    MonoBehaviour DrawScriptSelection(MonoBehaviour script, ref string method);
}
