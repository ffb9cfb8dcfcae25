/*
 * Loader callback that takes a path and a System.Type and returns a UnityEngine.Object, as passed
 * to ISpriteAggregator.Aggregate.
 */
using System;

public delegate UnityEngine.Object LoadAssetDelegate(string path, Type type);
