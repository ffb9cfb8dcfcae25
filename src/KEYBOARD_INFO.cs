/*
 * Settings bundle for an on-screen keyboard: a TouchScreenKeyboardType, five flags and an int
 * named insert.
 */
using UnityEngine;
using MiniJSON;

public struct KEYBOARD_INFO
{
	public TouchScreenKeyboardType type;
	public bool autoCorrect;
	public bool multiline;
	public bool secure;
	public bool alert;
	public bool hideInput;
	public int insert;
}
