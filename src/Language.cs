/*
 * Supported languages numbered in declaration order, from English at 0 to Norwegian at 14.
 */
using UnityEngine;

public enum Language
{
    English = 0,
    ChineseTrad,
    ChineseSimp,
    Japanese,
    Korean,
    German,
    French,
    Swedish,
    Spanish,
    Russian,
    Italian,
    Danish,
    Dutch,
    Turkish,
    Norwegian,
}
