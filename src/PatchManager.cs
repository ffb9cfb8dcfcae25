/*
 * Declares the string-to-string delegate that ISpriteAggregator.Aggregate takes as its guid2Path
 * argument.
 */
using MiniJSON;
using BestHTTP;

public delegate string PathFromGUIDDelegate(string path);
